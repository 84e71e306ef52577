/*
 * Shows an enemy's state with a sprite. Awake starts on the idle sprite, and SetForeShadow
 * switches between the idle, chase and attack sprites. Any other state keeps the current sprite.
 */
using UnityEngine;


public class EnemyForeShadow : ForeshadowBase
{
    public SpriteRenderer foreShadowSprite;
    public Sprite idle;
    public Sprite chase;
    public Sprite attack;

    void Awake()
    {
        SetForeShadow(ForeShadowTypes.IDLE);
    }

    public override void SetForeShadow(ForeShadowTypes foreShadow)
    {
        if(foreShadow == ForeShadowTypes.IDLE)
        {
            foreShadowSprite.sprite = idle;
        }
        else if (foreShadow == ForeShadowTypes.CHASE)
        {
            foreShadowSprite.sprite = chase;
        }
        else if (foreShadow == ForeShadowTypes.ATTACK)
        {
            foreShadowSprite.sprite = attack;
        }
    }

}
