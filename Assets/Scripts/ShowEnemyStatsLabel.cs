/*
 * Drives one UI label for an enemy, made of a highlight, an avatar, a row of heart images and a
 * row of countdown images, all refreshed together by UpdateStats from values the caller reads off
 * the enemy. Clicking the label reports its id through GameEventManager so the selection can move
 * to that enemy. ShowEnemyStatsVisualManager sets that id to the label's array index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowEnemyStatsLabel : MonoBehaviour
{
    [SerializeField] Image avatarIcon;

    [SerializeField] Image[] healthHearts;
    [SerializeField] Sprite emptyHeartBar;
    [SerializeField] Sprite fullHeartBar;

    [SerializeField] Image[] countdownBarElements;
    [SerializeField] Sprite emptyCountdownbar;
    [SerializeField] Sprite fullCountdownbar;

    [SerializeField] Image highLight;

    [SerializeField] Animator timerIconAnimation;
    /// <summary>
    /// Name of the Animator bool parameter that is set while the countdown reads zero.
    /// </summary>
    string timerAttentionAnimationBool = "Attention";

    public int id;

    public void UpdateStats(bool isSelected, Sprite _avatarIcon, int _health, int _maxHealth, int _countdowncurrent, int _maxCountdown)
    {
        SetHighlight(isSelected);
        avatarIcon.sprite = _avatarIcon;

        // Hearts below _maxHealth are shown, and those below _health are full; e.g. health 2 and
        // max 3 give two full hearts and one empty heart, and every later heart is hidden.
        for (int i = 0; i < healthHearts.Length; i++)
        {
            if (i < _maxHealth)
            {
                healthHearts[i].enabled = true;

                if (i < _health)
                {
                    healthHearts[i].sprite = fullHeartBar;
                }
                else
                {
                    healthHearts[i].sprite = emptyHeartBar;
                }
            }
            else
            {
                healthHearts[i].enabled = false;
            }

        }

        // Unlike the hearts, both countdown bounds are inclusive. With current 1 and max 3,
        // elements 0 to 3 are enabled, 0 and 1 are full, 2 and 3 are empty, and element 4 onward
        // is hidden, so a max of 0 still shows one element.
        for (int i = 0; i < countdownBarElements.Length; i++)
        {
            if (i <= _maxCountdown)
            {
                countdownBarElements[i].enabled = true;

                if (i <= _countdowncurrent)
                {
                    countdownBarElements[i].sprite = fullCountdownbar;
                }
                else
                {
                    countdownBarElements[i].sprite = emptyCountdownbar;
                }
            }
            else
            {
                countdownBarElements[i].enabled = false;
            }
        }

        // The timer icon blinks only when the countdown is exactly zero.
        bool isBlinking = _countdowncurrent == 0;
        SetCountdownAttention(isBlinking);
    }

    void SetHighlight(bool input)
    {
        highLight.enabled = input;
    }

    void SetCountdownAttention(bool _blinking)
    {
        timerIconAnimation.SetBool(timerAttentionAnimationBool, _blinking);
    }

    public void WasClicked()
    {
        // The id matches this label's index, which is also the enemy's index in the manager's
        // list.
        GameEventManager.instance.EnemyStatsLabelWasClicked(id);
    }

}
