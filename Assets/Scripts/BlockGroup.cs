/*
 * Blocks or unblocks a set of map tiles together with their visual, starting from the serialized
 * show flag.
 */
using UnityEngine;

public class BlockGroup : MonoBehaviour
{
    public MapEntity[] entities;
    public GameObject visObject;
    public bool show;
    private void Start()
    {
        Show(show);
    }

    public void Show(bool _input)
    {
        for (int i = 0; i < entities.Length; i++)
        {
            entities[i].SetSolid(_input);
        }
        visObject.SetActive(_input);
    }
}
