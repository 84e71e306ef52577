/*
 * Each frame pins the shadow at height standingY under the object, moving its z back by the
 * object's distance from that height.
 */
using UnityEngine;

public class DrivenBehaviourShadown : MonoBehaviour
{
    [SerializeField] Transform shadow;

    Vector3 pos;

    int standingY = 2;

    private float CalculateShadowPosZ()
    {
        return transform.position.z - Mathf.Abs(transform.position.y - standingY);
    }
    void Update()
    {
        pos.x = transform.position.x;
        pos.y = standingY;
        pos.z = CalculateShadowPosZ();
        shadow.position = pos;

    }
}
