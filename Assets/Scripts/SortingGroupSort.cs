/*
 * Sets a SortingGroup's order from the object's position, so all the renderers in the group sort
 * together. It sorts once in Awake, every frame only when isDynamic is set, and when the object is
 * selected in the editor.
 */
using UnityEngine;

public class SortingGroupSort : SpriteSorting {
    public UnityEngine.Rendering.SortingGroup sortingGroup;
    [SerializeField] bool isDynamic;

    private void OnValidate() {
        if (sortingGroup == null) {
            sortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();
        }
    }
    void Awake() {
        Sort();
    }
    private void Update() {
        if (isDynamic) {
            Sort();
        }
    }
    void OnDrawGizmosSelected() {
        Sort();
    }

    public void Sort() {
        sortingGroup.sortingOrder = GetSortingLayer(transform.position);
    }


}
