/*
 * Moves an object one tile in a push direction, first pushing any pushable objects in the way. The
 * map entry is updated before the short slide animation, so the map shows the new tile while the
 * object is still moving.
 */
using System.Collections;
using UnityEngine;

public class Pushable : MonoBehaviour, IToolPush
{    
    [SerializeField] private MapEntity myEntity;

    private Vector3Int pushAim;



    private void OnValidate()
    {
        
        if (myEntity == null) 
        {
            myEntity = GetComponent<MapEntity>();
        }
    }

    

    /// <summary>
    /// Example: three boxes in a row are pushed right. The first box pushes the second, which
    /// pushes the third, and each waits for the one ahead to finish. If the target still counts as
    /// solid afterwards, or any entity there cannot be pushed, the push stops and this object stays
    /// where it is.
    /// </summary>
    public IEnumerator PushMe(Vector3Int dir)
    {        
        Vector3Int targetPos = myEntity.GetTilePos() + dir;


        MapEntity[] _entities = MapManager.instance.GetEntities(targetPos);

        foreach (var entity in _entities)
        {
            if (entity != null)
            {
                if (entity.TryGetComponent<IToolPush>(out var push))//recursive push
                {
                    yield return push.PushMe(dir);
                    // Checked after the nested push, so a blocked chain also stops this object.
                    var targetSolid = MapManager.instance.IsSolid(targetPos);
                    Debug.Log(targetSolid);
                    if (targetSolid) yield break;
                }
                else
                {
                    yield break;
                }
            }
        }

        MapManager.instance.MoveEntity(myEntity, targetPos);
        yield return StartCoroutine(MoveTo(targetPos));   
    }


    private IEnumerator MoveTo(Vector3Int targetPos)
    {

        //animation
        float duration = .1f;
        float elapsed = 0;
        Vector3 start = transform.position;
        // Slides over a tenth of a second by linear interpolation.
        while (elapsed < duration)
        {
            transform.position = Vector3.Lerp(start, targetPos, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // The loop ends before elapsed reaches duration, so this snaps the object exactly onto the
        // tile.
        transform.position = targetPos;

    }

    public Vector3Int CurrentTilePos()
    {
        return myEntity.GetTilePos();
    }

}
