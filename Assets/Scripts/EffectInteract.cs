/*
 * MonoBehaviour whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class EffectInteract : MonoBehaviour
    {
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    }
