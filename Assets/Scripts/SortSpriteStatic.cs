/*
 * Sets a sprite's sorting order once in Awake from its position plus an offset, so later movement
 * does not change the order. Call Init again after moving the object. Selecting the object in the
 * editor also recomputes the order.
 */
using UnityEngine;

public class SortSpriteStatic : SpriteSorting {
    public SpriteRenderer spriteR;
    [SerializeField] Vector3 offset;

    void Awake() {
        Init();
    }

    public void Init() {
        if (spriteR == null) {
            Debug.LogError("WARNING NO SPRITERENDERER FOR " + transform.name);
            spriteR = GetComponent<UnityEngine.SpriteRenderer>();
        }

        spriteR.sortingOrder = GetSortingLayer(transform.position + offset);
    }

    void OnDrawGizmosSelected() {
        if (spriteR != null) {
            spriteR.sortingOrder = GetSortingLayer(transform.position + offset);
        }
    }
}
