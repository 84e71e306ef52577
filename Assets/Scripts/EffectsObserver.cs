/*
 * Shows a red flying text with the damage amount whenever the static hurt event fires, reusing ten
 * pre-made texts in rotation. It also keeps a Unity ObjectPool of particle puffs, each returned
 * after its main duration, and ten hidden collect-feedback sprites handed out by GetFeedback.
 */
using Array2DEditor;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Pool;
using UnityEngine;

public class EffectsObserver : MonoBehaviour
{
    [SerializeField] private IngameFlyingText flyingTextPrefab;
    [SerializeField] private ParticleSystem puffPrefab;
    [SerializeField] private SpriteRenderer collectFeedbackPrefab;


    private List<IngameFlyingText> flyingTextPool = new List<IngameFlyingText>();
    private List<SpriteRenderer> collectFeedbackP = new List<SpriteRenderer>();

    private int ftID;

    private ObjectPool<ParticleSystem> puffPool;
    private ObjectPool<SpriteRenderer> collectFeedbackPool;

    private void Awake()
    {
        for (int i = 0; i < 10; i++)
        {
            IngameFlyingText flyingText = Instantiate(flyingTextPrefab);
            flyingTextPool.Add(flyingText);
        }

        // Collection checks are off, and the pool starts with capacity 10 and keeps at most 20
        // idle puffs; further releases are destroyed through OnDestroyPuff.
        puffPool = new ObjectPool<ParticleSystem>(CreatePuff, OnGetPuff, OnReleasePuff, OnDestroyPuff, false, 10, 20);

        for (int i = 0; i < 10; i++)
        {
            SpriteRenderer feedback = Instantiate(collectFeedbackPrefab);
            feedback.gameObject.SetActive(false);
            collectFeedbackP.Add(feedback);
        }
    }

    private void OnEnable()
    {
        DamageHandler.OnGotHurt += GotHurtText;
    }

    private void OnDisable()
    {
        DamageHandler.OnGotHurt -= GotHurtText;
    }

    private void OnDestroy()
    {
        // Clearing the puff pool destroys the idle puffs through OnDestroyPuff; the flying-text
        // list is only emptied.
        flyingTextPool.Clear();
        puffPool.Clear();
    }

    private SpriteRenderer GetFeedback()
    {
        foreach(SpriteRenderer p in collectFeedbackP)
        {
            // Returns the first sprite that is inactive in the hierarchy, or null when all ten are
            // in use.
            if (!p.gameObject.activeInHierarchy)
                return p;
        }
        return null;
    }

    private IngameFlyingText GetFlyingText()
    {
        // The index is advanced before use, so the first call returns text 1, then 2 up to 9, then
        // 0 again.
        ftID++;

        if (ftID >= flyingTextPool.Count)
        {
            ftID = 0;
        }
        return flyingTextPool[ftID];
    }

    private void PlayPuff(Vector3 pos)
    {
        ParticleSystem puff = puffPool.Get();
        puff.transform.position = pos;
        puff.Play();
        StartCoroutine(DeactivatePuffAfterDuration(puff));
    }

    private IEnumerator DeactivatePuffAfterDuration(ParticleSystem puff)
    {
        // The puff goes back to the pool after its configured main duration, and OnReleasePuff
        // stops and hides it.
        yield return new WaitForSeconds(puff.main.duration);
        puffPool.Release(puff);
    }

    private void GotHurtText(int damage, Vector3 pos)
    {
        GetFlyingText().Init(pos, "-" + damage.ToString(), Color.red);
    }


    //Pooling
    private ParticleSystem CreatePuff()
    {
        ParticleSystem puff = Instantiate(puffPrefab);
        puff.gameObject.SetActive(false);
        return puff;
    }

    void OnGetPuff(ParticleSystem puff)
    {
        puff.gameObject.SetActive(true);
    }

    void OnReleasePuff(ParticleSystem puff)
    {
        puff.Stop();
        puff.gameObject.SetActive(false);
    }

    void OnDestroyPuff(ParticleSystem puff)
    {
        Destroy(puff.gameObject);
    }
}
