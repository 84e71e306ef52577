/*
 * An upgrade effect that sets the observer's maximum health to maxHealthToSet and undoes it in
 * ResetEffect through PlayerStats.ResetMaxHealth. Both calls skip observers that have no
 * PlayerStats.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "SetMaxHealth", menuName = "Upgrade/Effect/MaxHealth")]
public class UEffectSetMaxHealth : UpgradeEffect
{
    [SerializeField]
    private int maxHealthToSet = 7;

    public override IEnumerator DoEffect(UpgradeObserver observer)
    {
        Debug.Log("SET MAX HEALTH");

        var player = observer.GetComponent<PlayerStats>();
        if (player != null)
        {
            player.SetMaxHealth(maxHealthToSet);
        }

        yield return null;
    }

    public override void ResetEffect(UpgradeObserver observer)
    {
        var player = observer.GetComponent<PlayerStats>();
        if (player != null)
        {
            player.ResetMaxHealth();
        }
    }
}
