/*
 * Creates ten hidden mark objects up front and shows, moves or hides them by index, so a mark ID
 * is a slot from 0 to 9. All marks are hidden when the linked enemy damage handler reports death.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackMarkManager : MonoBehaviour
{
    [SerializeField] private GameObject markPrefab;
    [SerializeField] private DamageHandlerEnemy damageHandler;

    private List<GameObject> markInstances = new List<GameObject>();
    private int maxMarks = 10;

    private void OnValidate()
    {
        // Falls back to a handler on the same object; the second check logs when neither is found.
        if(damageHandler == null)
        {
            damageHandler = GetComponent<DamageHandlerEnemy>();
        }
        if (damageHandler == null)
        {
            Debug.LogError("no DrivenBehaviour found on " + transform.name);
        }
    }

    private void Awake()
    {
        for (int i = 0; i < maxMarks; i++)
        {
            GameObject marky = Instantiate(markPrefab);
            marky.SetActive(false);
            markInstances.Add(marky);
        }
        damageHandler.OnDied += HideAllMarks;
    }

    private void OnDestroy()
    {
        damageHandler.OnDied -= HideAllMarks;
    }

    public void PlaceMark(Vector3Int markPos, int markID)
    {
        // Example: with ten marks, markID 10 logs an error and places nothing.
        if(markID >= markInstances.Count)
        {
            Debug.LogError("mark with id doesent exist on " + transform.name);
            return;
        }
        markInstances[markID].SetActive(true);
        markInstances[markID].transform.position = markPos;
    }

    public void HideMark(int markID)
    {
        markInstances[markID].SetActive(false);
    }

    public void HideAllMarks()
    {
        foreach(GameObject g in markInstances)
        {
            g.SetActive(false);
        }
    }
}
