/*
 * Shows marker objects on the tiles a bullet reports as dangerous. Markers appear while the mouse
 * is over the bullet, or when the global enemy-info event fires with true. Ten markers are made at
 * start and reused: ShowMarks places the first ones on the danger positions and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarkFields : MonoBehaviour
{
    [SerializeField] private DrivenBullet bullet;
    [SerializeField] private GameObject marksPrefab;

    List<GameObject> marks = new List<GameObject>();

    private void OnValidate()
    {
        if (bullet == null) 
        {
            bullet = GetComponent<DrivenBullet>();                
        }        
    }
    
    /// <summary>
    /// Creates one marker per frame over ten frames and only then subscribes. The global event
    /// therefore cannot reach ShowMarks before all ten markers exist.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        for (int i = 0; i < 10; i++)
        {
            var newMark = Instantiate(marksPrefab);
            marks.Add(newMark);
            newMark.SetActive(false);
            yield return null;
        }

        GameEventManager.instance.OnShowEnemyInfosPressed += ShowMarks;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnShowEnemyInfosPressed -= ShowMarks;
    }

    private void OnMouseOver()
    {
        ShowMarks(true);        
    }

    private void OnMouseExit()
    {
        ShowMarks(false);
    }

    private void ShowMarks(bool show)
    {
        // Markers show only while the bullet is active; otherwise every marker is hidden.
        if (show && bullet.GetIsActive())
        {
            int i = 0;
            // Positions past the markers made so far are not shown.
            foreach (var position in bullet.GetDangerPositions())
            {
                if (i >= marks.Count) break;
                marks[i].SetActive(true);
                marks[i].transform.position = position;
                i++;
            }

            // Hides markers left over from an earlier, longer list of positions.
            for (int j = i; j < marks.Count; j++)
            {
                marks[j].SetActive(false);
            }
        }
        else
        {
            foreach (var item in marks)
            {
                item.SetActive(false);
            }
        }
    }

    
}
