/*
 * An upgrade effect that adds one money to the observer's PlayerStats and plays a particle burst
 * where the player stands.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "GetMoney", menuName = "Upgrade/Effect/GetMoney")]
public class UEffectGetMoney : UpgradeEffect
{
    /// <summary>
    /// Not serialized, so the amount is 1 for every asset of this type.
    /// </summary>
    private int moneyToAdd = 1;

    [SerializeField]
    private ParticleSystem moneyFX;
    private ParticleSystem moneyFxInstance;

    public override IEnumerator DoEffect(UpgradeObserver observer)
    {
        // Created once per asset and reused by later triggers; it is created even when no
        // PlayerStats is found.
        if (moneyFxInstance == null)
        {
            moneyFxInstance = Instantiate(moneyFX);
        }

        var player = observer.GetComponent<PlayerStats>();
        if (player != null)
        {
            player.AddMoney(moneyToAdd);
            moneyFxInstance.transform.position = player.transform.position;
            moneyFxInstance.Play();
        }

        yield return null;
    }

    public override void ResetEffect(UpgradeObserver observer)
    {
        return;
    }
}
