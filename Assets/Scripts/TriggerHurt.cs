/*
 * A trigger that removes hurtAmmount health from the player's PlayerStats when executed, and only
 * if player is set; SetActive is empty and ignores calls.
 */
using System.Collections;
using UnityEngine;

public class TriggerHurt : TriggerBase
{
    public int hurtAmmount = 5;
    protected override IEnumerator ExecuteTigger()
    {
        if(player)
        {
            player.GetComponent<PlayerStats>().RemoveHealth(hurtAmmount);
        }
        yield return null;
    }

    public override void SetActive(bool _active)
    {
    }
}
