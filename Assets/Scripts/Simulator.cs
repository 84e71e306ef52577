/*
 * Component whose Start and Update methods contain no statements.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Simulator : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
