/*
 * Plays a particle effect when the linked enemy damage handler raises OnDestroyed. In the editor,
 * OnValidate fills the handler from the same GameObject and logs an error if none is found. The
 * subscription lasts from Start to OnDestroy.
 */
using UnityEngine;

public class DamageDiedPlayParticles : MonoBehaviour
{
    [SerializeField] private DamageHandlerEnemy damageHandlerEnemy;
    [SerializeField] private ParticleSystem dieParticle;


    private void OnValidate()
    {
        if (damageHandlerEnemy == null)
        {
            damageHandlerEnemy = GetComponent<DamageHandlerEnemy>();
        }
        if (damageHandlerEnemy == null)
        {
            Debug.LogError("need a damaghandlerEnemy on" + transform.name);
        }
    }

    private void Start()
    {
        damageHandlerEnemy.OnDestroyed += PlayFX;
    }

    private void OnDestroy()
    {
        damageHandlerEnemy.OnDestroyed -= PlayFX;
    }

    private void PlayFX()
    {
        dieParticle.Play();

    }
}
