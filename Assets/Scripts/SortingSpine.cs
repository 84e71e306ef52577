using UnityEngine;

/// <summary>
/// Re-sorts the MeshRenderer every frame, and also in the editor through OnDrawGizmos.
/// </summary>
public class SortingSpine : SpriteSorting {
    [SerializeField] MeshRenderer mesh;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        mesh.sortingOrder = GetSortingLayer(transform.position);
    }

    void OnDrawGizmos() {
        mesh.sortingOrder = GetSortingLayer(transform.position);
    }


}
