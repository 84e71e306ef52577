using System.Collections;
using UnityEngine;

/// <summary>
/// A rock an enemy throws (ThrowBoulder). It flies in an arc from tile to tile and hurts whatever
/// can take damage on the tile it lands on. Pooled: it waits inactive until the Pool hands it out.
/// </summary>
public class Boulder : MonoBehaviour
{
    [SerializeField] private int damage = 1;
    [SerializeField] private float flightTime = 0.6f;
    [SerializeField] private float arcHeight = 2f;

    /// <summary>
    /// Starts the throw; the boulder stays active until it has landed.
    /// </summary>
    public void Init(Vector3Int start, Vector3Int end)
    {
        transform.position = start;
        gameObject.SetActive(true);
        StartCoroutine(Fly(start, end));
    }

    IEnumerator Fly(Vector3Int start, Vector3Int end)
    {
        float progress = 0;
        while (progress < 1)
        {
            progress = Mathf.Min(1, progress + Time.deltaTime / flightTime);
            // Straight line between the tiles, lifted by a sine arc that is 0 at both ends.
            Vector3 pos = Vector3.Lerp(start, end, progress);
            pos.y += Mathf.Sin(progress * Mathf.PI) * arcHeight;
            transform.position = pos;
            yield return null;
        }
        Land(end);
    }

    void Land(Vector3Int end)
    {
        FxManager.instance.PlayExplodeFX(end);

        MapEntity[] entities = MapManager.instance.GetEntities(end);
        if (entities != null)
        {
            foreach (MapEntity entity in entities)
            {
                IToolDamage damageable = entity.GetComponent<IToolDamage>();
                if (damageable != null)
                {
                    damageable.RemoveCompleteHealth(damage, gameObject);
                }
            }
        }

        gameObject.SetActive(false);
    }
}
