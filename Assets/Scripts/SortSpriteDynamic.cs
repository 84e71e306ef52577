/*
 * Recomputes a sprite's sorting order from its position plus an offset every frame, and in the
 * editor when values change or the object is selected. If no sprite renderer is assigned, it uses
 * the one on the same object.
 */
using UnityEngine;

public class SortSpriteDynamic : SpriteSorting {
    public SpriteRenderer spriteR;
    [SerializeField] Vector3 offset;

    private void OnValidate() {
        if (spriteR == null) {
            spriteR = GetComponent<UnityEngine.SpriteRenderer>();
        }
        spriteR.sortingOrder = GetSortingLayer(transform.position + offset);
    }

    void Update() {
        spriteR.sortingOrder = GetSortingLayer(transform.position + offset);
    }

    void OnDrawGizmosSelected() {

        spriteR.sortingOrder = GetSortingLayer(transform.position + offset);
    }


}
