/*
 * Sets a particle renderer's sorting order from its world position plus an offset. This happens
 * once in Awake, every frame only when nonStatic is set, and again when the object is selected in
 * the editor.
 */
using UnityEngine;

public class SortParticleStatic : SpriteSorting {
    public ParticleSystemRenderer particleRenderer;
    [SerializeField] Vector3 offset;
    [SerializeField] bool nonStatic;

    void Awake() {
        Init();
    }

    public void Init() {
        // If no renderer is assigned, it logs an error and then uses the renderer on the same
        // object.
        if (particleRenderer == null) {
            Debug.LogError("WARNING NO particleRenderer FOR " + transform.name);
            particleRenderer = GetComponent<ParticleSystemRenderer>();
        }

        particleRenderer.sortingOrder = GetSortingLayer(transform.position + offset);
    }

    void Update() {
        if (nonStatic) {
            particleRenderer.sortingOrder = GetSortingLayer(transform.position + offset);
        }
    }

    void OnDrawGizmosSelected() {
        if (particleRenderer != null) {
            particleRenderer.sortingOrder = GetSortingLayer(transform.position + offset);
        }
    }
}
