/*
 * Plays pooled visual effects at world positions in two ways. Init fills fixed lists under one
 * holder object: five flying texts and five beams, thirty each of appear, explode and puff
 * particles, and twenty sprite animators. Each Play method takes the slot at its own cursor and
 * advances it, wrapping to zero, so the oldest instance is restarted once requests outrun the
 * pool. PlayParticle instead keeps a queue per prefab that grows on demand and gets each instance
 * back two seconds after it starts. Init must run before any round-robin Play call, since the
 * lists start empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxManager : MonoBehaviour
{
    public ParticleSystem appearFX;
    private List<ParticleSystem> appearPool = new List<ParticleSystem>();
    private int appearID = 0;

    public ParticleSystem explodeFX;
    private List<ParticleSystem> explodePool = new List<ParticleSystem>();
    private int expID = 0;

    public ParticleSystem puffFX;
    private List<ParticleSystem> puffPool = new List<ParticleSystem>();
    private int puffID = 0;

    public Animator beamSprite;
    private List<Animator> beamPool = new List<Animator>();
    private int beamID = 0;

    public Animator spriteFX;
    private List<Animator> spriteFXPool = new List<Animator>();
    private int spriteID = 0;
    private int spriteFXPoolSize = 20;

    public IngameFlyingText flyingTextPrefab;
    private List<IngameFlyingText> flyingTextPool = new List<IngameFlyingText>();
    private int flyingTextID = 0;

    private int poolSize = 30;
    private int smallerPoolSize = 5;
    /// <summary>
    /// Set by Init, so it stays null until Init has run.
    /// </summary>
    public static FxManager instance;

    public void Init()
    {
        instance = this;

        var fxHolder = new GameObject();
        fxHolder.transform.SetParent(transform);
        fxHolder.transform.name = "FXPOOL";

        // The smaller size also limits how many flying texts and beams show at once; a sixth
        // request reuses the first.
        for (int i = 0; i < smallerPoolSize; i++)
        {
            IngameFlyingText flyingText = Instantiate(flyingTextPrefab);
            flyingTextPool.Add(flyingText);
            flyingText.transform.SetParent(fxHolder.transform);

            Animator newBeam = Instantiate(beamSprite);
            beamPool.Add(newBeam);
            newBeam.transform.SetParent(fxHolder.transform);
        }

        for (int i = 0; i < poolSize; i++)
        {
            var newAppear = Instantiate(appearFX);
            newAppear.transform.SetParent(fxHolder.transform);
            appearPool.Add(newAppear);

            var newExplode = Instantiate(explodeFX);
            newExplode.transform.SetParent(fxHolder.transform);
            explodePool.Add(newExplode);

            var newPuff = Instantiate(puffFX);
            newPuff.transform.SetParent(fxHolder.transform);
            puffPool.Add(newPuff);
        }

        for (int i = 0; i < spriteFXPoolSize; i++)
        {
            Animator newFX = Instantiate(spriteFX);
            spriteFXPool.Add(newFX);
            newFX.transform.SetParent(fxHolder.transform);
        }
    }

    /// <summary>
    /// Keyed by prefab, so each distinct prefab passed to PlayParticle gets its own queue of idle,
    /// inactive instances.
    /// </summary>
    private readonly Dictionary<ParticleSystem, Queue<ParticleSystem>> pools = new Dictionary<ParticleSystem, Queue<ParticleSystem>>();

    /// <summary> Adds a new particle system to the desired pool and returns it </summary>
    private ParticleSystem AddToPool(ParticleSystem prefab)
    {
        // These instances are parented to the manager itself, not to the holder object created in
        // Init.
        var newPS = Instantiate(prefab, transform);
        newPS.gameObject.SetActive(false);
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new Queue<ParticleSystem>();
        }

        pools[prefab].Enqueue(newPS);
        return newPS;
    }

    public ParticleSystem PlayParticle(ParticleSystem prefab, Vector3 position)
    {
        // An empty queue means every instance is in use, so one more is made; each queue grows
        // only to the most effects started within any two seconds.
        if (!pools.ContainsKey(prefab) || pools[prefab].Count == 0)
        {
            AddToPool(prefab);
        }

        var ps = pools[prefab].Dequeue();
        ps.gameObject.SetActive(true);
        ps.transform.position = position;
        ps.Play();
        // The return is timed rather than tied to the particle system finishing, so an effect
        // running longer than two seconds is hidden when its object is deactivated.
        StartCoroutine(ReturnAfterLifetime(prefab, ps));

        return ps;
    }

    IEnumerator ReturnAfterLifetime(ParticleSystem prefab, ParticleSystem ps)
    {
        yield return new WaitForSeconds(2);

        ps.Stop();
        ps.gameObject.SetActive(false);
        pools[prefab].Enqueue(ps);
    }

    public void PlayerIngameText(Vector3 _pos, string _text)
    {
        flyingTextPool[flyingTextID].Init(_pos, _text);
        flyingTextID++;
        // With five texts, after slot 4 the cursor goes back to 0 and the next call restarts the
        // oldest text.
        if (flyingTextID >= flyingTextPool.Count)
        {
            flyingTextID = 0;
        }
    }

    public void PlayAppearFX(Vector3 _pos)
    {
        appearPool[appearID].Play();
        appearPool[appearID].transform.position = _pos;

        appearID++;
        if (appearID >= appearPool.Count)
        {
            appearID = 0;
        }
    }

    public void PlayerBeamFX(Vector3 _pos)
    {
        beamPool[beamID].transform.position = _pos;
        beamPool[beamID].SetTrigger("start");

        beamID++;
        if (beamID >= beamPool.Count)
        {
            beamID = 0;
        }
    }

    public void PlaySpriteFX(Vector3 _pos, SpriteFXTriggers fXTrigger)
    {
        Animator myAnimator = spriteFXPool[spriteID];
        myAnimator.transform.position = _pos;
        // Forcing the idle state first lets a reused animator begin the new trigger from a known
        // state, even mid-effect.
        myAnimator.Play("FX_Idle");
        // The trigger name is the enum value's name, so each SpriteFXTriggers member needs a
        // matching Animator trigger.
        myAnimator.SetTrigger(fXTrigger.ToString());

        spriteID++;
        if (spriteID >= spriteFXPool.Count)
        {
            spriteID = 0;
        }
    }

    public void PlayExplodeFX(Vector3 _pos)
    {
        explodePool[expID].Play();
        explodePool[expID].transform.position = _pos;

        expID++;
        if (expID >= explodePool.Count)
        {
            expID = 0;
        }
    }

    public void PlayPuff(Vector3 _pos)
    {
        puffPool[puffID].Play();
        puffPool[puffID].transform.position = _pos;

        puffID++;
        if (puffID >= puffPool.Count)
        {
            puffID = 0;
        }
    }

}
