/*
 * Sends a bullet's contact with a map entity to one of five lists of HitEffect assets, chosen by
 * who fired the bullet and what was touched. Hit checks in a fixed order: a DamageHandler (the
 * player, per the code's comment), then a DamageHandlerEnemy, then an IToolDamage, then a solid
 * entity. The first match decides and the later checks are skipped. Each private helper runs its
 * list's effects in array order, so the asset sets the order in which damage, visuals and bullet
 * removal happen.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "BulletHitBehaviour", menuName = "Bullets/BulletHitBehaviour")]
public class BulletHitBehaviour : ScriptableObject
{
    [SerializeField] HitEffect[] enemyHitEnemy = null;
    [SerializeField] HitEffect[] enemyHitPlayer = null;
    [SerializeField] HitEffect[] playerHitEnemy = null;
    [SerializeField] HitEffect[] bulletHitSolid = null;
    [SerializeField] HitEffect[] hitGeneral = null;


    // EnemyBullets can hit: Walls | Player 
    // PlayerBullets can hit: Walls, Enemies
    // PlayerBullets can not hit: Player

    public void Hit(DrivenBullet bullet, MapEntity entityTouched)
    {
        // Nothing happens for a null entity or for a bullet that reports itself inactive.
        if (entityTouched == null || !bullet.GetIsActive())
        {
            return;
        }

        IToolDamage toolDamge = entityTouched.GetComponent<IToolDamage>();
        // Unity's implicit object-to-bool conversion makes this true when a DamageHandler
        // component exists on the entity.
        bool entityHasDamagehandler = entityTouched.GetComponent<DamageHandler>(); // is true for the player 
        DamageHandlerEnemy enemyDamagableEntity = entityTouched.GetComponent<DamageHandlerEnemy>();
        bool isEnemyBullet = bullet.GetIsEnemyBullet();

        if (entityHasDamagehandler && !isEnemyBullet)
        {
            return; // PlayerBullets can not hit: Player
        }

        if (entityHasDamagehandler && isEnemyBullet)
        {
            EnemyBulletHitPlayer(entityTouched, bullet); // EnemyBullets can hit: Player
            return;
        }
        // Enemies are checked before IToolDamage, so an entity with DamageHandlerEnemy never
        // reaches the general list, even if it also implements IToolDamage.
        if (enemyDamagableEntity != null)
        {
            if (!isEnemyBullet) 
            {
                PlayerHitEnemy(entityTouched, bullet); // playerBullet can hit enemy 
                return;
            }
            else if (isEnemyBullet)
            {
                string otherEnemyID = enemyDamagableEntity.GetComponent<EntityID>().GetEnityID();
                string bulletOwner = bullet.GetOwner();
                // An enemy bullet skips the enemy whose EntityID string equals the bullet's owner,
                // so a shooter is not hit by its own shot; any other enemy gets the enemy-on-enemy
                // effects.
                if (otherEnemyID == bulletOwner) return;

                EnemyHitOtherEnemy(entityTouched, bullet); 
            }       
        }
        else if (toolDamge != null)
        {
            HitGeneralDamageHandler(entityTouched, bullet);
        }
        else if (entityTouched.IsSolid)
        {
            // A solid entity with none of the damage components gets the solid-hit effects; a
            // non-solid one gets nothing.
            HitSolidEntity(entityTouched, bullet);
        }
    }

    void PlayerHitEnemy(MapEntity entity, DrivenBullet bullet)
    {
        
        foreach (HitEffect effect in playerHitEnemy)
        {
            effect.DoEffect(bullet, entity);
        }
    }

    void EnemyHitOtherEnemy(MapEntity entity, DrivenBullet bullet)
    {
        foreach (HitEffect effect in enemyHitEnemy)
        {
            effect.DoEffect(bullet, entity);
        }
    }

    void HitSolidEntity(MapEntity entity, DrivenBullet bullet)
    {
        foreach (HitEffect effect in bulletHitSolid)
        {
            effect.DoEffect(bullet, entity);
        }
    }

    void HitGeneralDamageHandler(MapEntity entity, DrivenBullet bullet)
    {
        foreach (HitEffect effect in hitGeneral)
        {
            effect.DoEffect(bullet, entity);
        }
    }

    void EnemyBulletHitPlayer(MapEntity entity, DrivenBullet bullet)
    {
        foreach (HitEffect effect in enemyHitPlayer)
        {
            effect.DoEffect(bullet, entity);
        }
    }

}
