/*
 * An upgrade effect that gives the observer's PlayerStats one health and plays a particle burst at
 * the player's position.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "GetHealth", menuName = "Upgrade/Effect/GetHealth")]
public class UEffectGetHealth : UpgradeEffect
{
    /// <summary>
    /// Not serialized, so every asset of this type adds 1.
    /// </summary>
    private int healthToAdd = 1;

    [SerializeField]
    private ParticleSystem healthFX;
    private ParticleSystem healthFXInstance;

    public override IEnumerator DoEffect(UpgradeObserver observer)
    {
        // The instance is kept on the asset and reused, and Unity's null check also catches one
        // destroyed along with its scene, so it gets recreated.
        if (healthFXInstance == null)
        {
            healthFXInstance = Instantiate(healthFX);
        }

        var player = observer.GetComponent<PlayerStats>();
        if (player != null)
        {
            player.AddHealth(healthToAdd);
            healthFXInstance.transform.position = player.transform.position;
            healthFXInstance.Play();
        }

        yield return null;
    }

    public override void ResetEffect(UpgradeObserver observer)
    {
        return;
    }
}
