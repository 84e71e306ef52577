/*
 * Holds this entity's death sound ID, default "EnemyDied", exposed read-only.
 */
using UnityEngine;

public class CustomEntitySounds : MonoBehaviour
{
    [SerializeField] private string dieSound = "EnemyDied";

    public string DieSound {
        get {
            return dieSound;
        }
    }
}
