/*
 * Sorts a sprite by another transform's position instead of its own. It updates every frame and in
 * the editor, so transformPointRef must always be assigned.
 */
using UnityEngine;

public class SortSpriteWorldTransformRef : SpriteSorting {
    public SpriteRenderer spriteR;
    [SerializeField] Transform transformPointRef;

    private void OnValidate() {
        if (spriteR == null) {
            spriteR = GetComponent<UnityEngine.SpriteRenderer>();
        }
        spriteR.sortingOrder = GetSortingLayer(transformPointRef.position);
    }

    void Update() {
        spriteR.sortingOrder = GetSortingLayer(transformPointRef.position);
    }

    void OnDrawGizmosSelected() {
        spriteR.sortingOrder = GetSortingLayer(transformPointRef.position);
    }

}
