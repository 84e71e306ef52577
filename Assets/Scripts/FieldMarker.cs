/*
 * Draws a marker object at a target point and a line from a source point to it. Awake creates its
 * own copies of both prefabs. In the editor, OnValidate reports a missing prefab. UpdateMark shows
 * the marker and moves the marker and line ends each time it is called.
 */
using UnityEngine;

public class FieldMarker : MonoBehaviour
{
    [SerializeField] LineRenderer lineRendererPrefab;
    LineRenderer lineRendererInstance;
    [SerializeField] GameObject markPrefab;
    GameObject markInstance;

    private void OnValidate()
    {
        if (lineRendererPrefab == null)
        {
            Debug.LogError("please add linerendererprefab  on" + transform.name);
        }
        if (markPrefab == null)
        {
            Debug.LogError("please add markprefab  on" + transform.name);
        }
    }

    void Awake()
    {
        lineRendererInstance = Instantiate(lineRendererPrefab);
        markInstance = Instantiate(markPrefab);
        // Point 0 holds the source position and point 1 holds the target, as UpdateMark sets them.
        lineRendererInstance.positionCount = 2;
    }

    public void UpdateMark(Vector3 parentPos, Vector3 aimPos)
    {
        markInstance.SetActive(true);
        markInstance.transform.position = aimPos;
        lineRendererInstance.SetPosition(0, parentPos);
        lineRendererInstance.SetPosition(1, aimPos);
    }
}
