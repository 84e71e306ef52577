/*
 * Renders the enemy list handed over by ShowEnemyStatsManager onto a fixed pool of stat labels.
 * Health, countdown and avatar are read from each enemy's components, and the label at the
 * selected index is highlighted.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowEnemyStatsVisualManager : MonoBehaviour
{
    [SerializeField] ShowEnemyStatsLabel[] statsLabels;
    [SerializeField] Canvas canvas;

    private void Awake()
    {

        // Each label's id is its array index, so a click maps straight back to the same index in
        // the enemy list.
        for (int i = 0; i < statsLabels.Length; i++)
        {
            statsLabels[i].id = i;
        }
    }
    public void UpdateActiveEnemies(List<DrivenBehaviour> enemies, int activeID)
    {
        // An empty list hides the whole canvas and leaves the labels as they were.
        if (enemies.Count == 0)
        {
            canvas.enabled = false;
            return;
        }
        else
        {
            canvas.enabled = true;
        }

        for (int i = 0; i < statsLabels.Length; i++)
        {
            // Labels beyond the enemy count are hidden, and enemies beyond the label count get no
            // label; e.g. 5 labels and 3 enemies hide labels 3 and 4.
            if (i < enemies.Count)
            {
                statsLabels[i].gameObject.SetActive(true);
                DamageHandlerEnemy damageHandler = enemies[i].GetComponent<DamageHandlerEnemy>();
                // Without a DamageHandlerEnemy, health and max stay 0, so the label hides every
                // heart.
                int health = 0;
                int maxHealth  = 0;
                if(damageHandler)
                {
                    health = damageHandler.CurrentHEalth;
                    maxHealth = damageHandler.InitHealth;
                }

                //Countdown Timer
                CooldownTimer timer = enemies[i].GetComponent<CooldownTimer>();
                // Without a CooldownTimer, both values stay 0, so the label shows one full
                // countdown element and blinks.
                int timeCurrent = 0;
                int timerMax = 0;
                if (timer)
                {
                    timeCurrent = timer.Round;
                    timerMax = timer.Max;
                }

                //Eemie Icon
                EnemyIcon icon = enemies[i].GetComponent<EnemyIcon>();
                // Without an EnemyIcon, the avatar image is given a null sprite.
                Sprite avatarSprite = null;
                if (icon != null)
                {
                    avatarSprite = icon.AvatarIcon;
                }
                bool isSelected = i == activeID;


                statsLabels[i].UpdateStats(isSelected, avatarSprite, health, maxHealth, timeCurrent, timerMax);
            }
            else
            {
                statsLabels[i].gameObject.SetActive(false);
            }

        }
    }

}
