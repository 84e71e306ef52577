/*
 * Runs one enemy through turn-based steps. OnStepStart checks the lifetime and ground, then starts
 * the behaviour tree. The tree picks a target tile and facing through SetEndPos, SetEndLookDir or
 * BeamTo, and StepStartDone reports when it has stopped running. Progress or PrallelProgress then
 * blends the transform from start to end, and OnStepEnd snaps the enemy to its tile and counts
 * down its lifetime. SetDead takes the enemy off the map and hides it, and hiding a shown pooled
 * enemy returns it to its pool.
 */
using System.Collections;
using UnityEngine;
using Unity.Cinemachine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;
using Action = System.Action;
using System.Collections.Generic;
using JalveNor.DrivenElements;
using UnityEngine.Events;
using DG.Tweening;
using JalveNor.Math;
using UnityEngine.SceneManagement;
using UnityEngine.Pool;

public class DrivenBehaviour : Driven, IFreezeable, ITempSaveable, IPoolable
{
    [SerializeField]
    private int lifetime;
    [SerializeField]
    private bool isSolid=true;
    [SerializeField]
    private bool dieAfterTime;
    [SerializeField]
    private BehaviorTree behaviour;
    [SerializeField]
    private GameObject[] visableObj;
    [SerializeField]
    private bool tweenedByComponent = true;
    [SerializeField]
    private MovementBase movement;
    [SerializeField]
    private bool canFall = true;
    [SerializeField]
    private MapEntity myEntity;
    private DamageHandlerEnemy damageHandler;
    private Vector3Int initPos;
    private bool frozen = false;

    /// <summary>
    /// Taken from the movement component in Init and called with progress running from 0 upward, so
    /// Init must run before any progress coroutine.
    /// </summary>
    private Action<Transform, Vector3, Vector3, Quaternion, Quaternion,float> movementAction;
    /// <summary>
    /// Steps left to live: lifetime 3 drops to 2, 1, 0 over three step ends, and with dieAfterTime
    /// the fourth OnStepStart kills the enemy.
    /// </summary>
    int currLifeTime;

    public Action<bool> OnSetVisible;
    public Action OnReset;
    public Action OnDied;
    public Action OnDidFall;
    public Action OnMadeAStep;

    public UnityEvent OnStepFinished;
    public UnityEvent OnRemovedFromMap;
    public UnityEvent OnDidMove;
    public UnityEvent OnWalkStarted;

    Quaternion endLookDir = Quaternion.identity;
    Quaternion startLookDir = Quaternion.identity;
    ObjectPool<GameObject> pool;

    bool hasParentPool;

    /// <summary>
    /// Editor-time check that fills behaviour and myEntity from the same GameObject when they are
    /// left empty.
    /// </summary>
    private void OnValidate()
    {
        if (movement == null) { Debug.LogError("movement not set in inspector for " + transform.name); }
        if (behaviour == null)
        {
            behaviour = GetComponent<BehaviorTree>();
        }

        foreach (GameObject g in visableObj)
        {
            if (g == null) { Debug.LogError("visableObj not set in inspector for " + transform.name + SceneManager.GetActiveScene().name); }
        }

        if (myEntity == null)
        {
            myEntity = GetComponent<MapEntity>();
            if (myEntity == null) { Debug.LogError("need to add a mapentity component to " + transform.name); }
        }
    }

    public override void Init()
    {
        movementAction = movement.GetMoveAction();
        damageHandler = GetComponent<DamageHandlerEnemy>();
        if (damageHandler)
        {
            // Removing the handler before adding it keeps exactly one subscription when Init runs
            // more than once on a reused object.
            damageHandler.OnNoMoreHealth -= SetDead;
            damageHandler.OnNoMoreHealth += SetDead;
        }
        if (isActive == false)
        {
            SetIsActive(isActive);
            SetVisible(false);
        }
        else
        {
            SetIsActive(isActive);
            SetVisible(true);
        }

        // Start and end begin on the current tile, so nothing walks until the tree sets a new end
        // position.
        initPos = this.myEntity.GetTilePos();
        this.startPos = myEntity.GetTilePos();
        this.endPos = myEntity.GetTilePos();
        this.startLookDir = transform.rotation;
        this.endLookDir = transform.rotation;

        this.currLifeTime = lifetime;
        isDead = false;
        GameEventManager.instance.EnemySpawned(this.gameObject);

        //Add to attack zone manager 
        AttackZoneManager atm = FindObjectOfType<AttackZoneManager>();

        atm.RegisterEnemy(this.gameObject);


    }
    private void OnDestroy()
    {
        if (damageHandler)
        {
            damageHandler.OnNoMoreHealth -= SetDead;
        }
    }
    public override void OnStepStart()
    {
        // Inactive, dead or frozen enemies skip the whole step, including the lifetime check.
        if (GetIsActive() == false || isDead || frozen) { return; }
        


        if (dieAfterTime)//kill if time is up
        {
            if (currLifeTime <= 0)
            {
                SetDead();
                return;
            }

        }
        // Start and end are reset each step, so if the tree never calls SetEndPos, start equals
        // end and Progress yields at once.
        this.startPos = myEntity.GetTilePos();
        this.endPos = myEntity.GetTilePos();
        this.startLookDir = transform.rotation;
        this.endLookDir = transform.rotation;
        // An ungrounded enemy that can fall dies here and its tree does not run this step; one
        // with canFall off acts normally.
        if (MapManager.instance.IsGrounded(myEntity.GetTilePos()) == false)
        {
            if (canFall)
            {
                Fall();
                OnDidFall?.Invoke();
                
                return;
            }
            
        }
        behaviour.EnableBehavior();
    }
    public override bool StepStartDone()
    {
        // Any status but Running, including success and failure, counts as finished.
        if (behaviour.ExecutionStatus != TaskStatus.Running)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Progress is raised before each call, so the first frame is already past 0 and the last call
    /// can get more than 1 (0.9 + 0.2 = 1.1); at speed 4 the blend takes about a quarter second,
    /// and this version ends by calling OnStepEnd itself.
    /// </summary>
    public override IEnumerator PrallelProgress(Func<bool> skippCondition)
    {
        float progress = 0;
        float moveSpeed = 4;

        if(this.startPos!= this.endPos)
        {
            OnWalkStarted?.Invoke();
        }
        while (progress < 1)
        {
            progress += Time.deltaTime * moveSpeed;
            movementAction(transform, startPos, endPos, startLookDir, endLookDir,progress);
            yield return null;
        }
        OnDidMove?.Invoke();

        OnStepEnd();
    }
    public override IEnumerator Progress(Func<bool> skippCondition)
    {
        // Stops at once when nothing moves, so OnWalkStarted and OnDidMove fire only for a real
        // move; unlike PrallelProgress, it does not call OnStepEnd.
        if (GetIsActive() == false || isDead || startPos == endPos) { yield break; }

        float progress = 0;
        float moveSpeed = 4;

        OnWalkStarted?.Invoke();

        while (progress < 1)
        {
            if (skippCondition())
            {
                // A skip jumps straight to the end pose for this frame's call, and the loop then
                // exits.
                progress = 1;
            }
            movementAction(transform, startPos, endPos, startLookDir, endLookDir, progress);
            progress += Time.deltaTime * moveSpeed;
            yield return null;
        }

        
        OnDidMove?.Invoke();

        yield return null;
    }

    public override void OnStepEnd()
    {
        // A frozen or dead enemy keeps its pose and lifetime and raises no step events.
        if ( frozen || isDead)
        {
            return;
        }

        // Snapping to the tile removes any blend left over from interpolation.
        transform.position = myEntity.GetTilePos();
        transform.localScale = Vector3.one;

        currLifeTime--;

        OnStepFinished?.Invoke();


        if (endPos != startPos)
        {
            OnMadeAStep?.Invoke();
        }


    }

    /// <summary>
    /// Map occupancy moves now while the transform stays at the start tile; the visible move
    /// happens later in Progress.
    /// </summary>
    public void SetEndPos(Vector3Int _endPos)
    {
        endPos = _endPos;
        MapManager.instance.MoveEntity(myEntity, MapManager.instance.WorldToTilePos(endPos));
    }

    /// <summary>
    /// only use while BehaviourUpdate()!!!
    /// </summary>

    public void BeamTo(Vector3Int _endPos)
    {
        // Start equals end, so the following Progress does no walk and the jump is instant.
        endPos = _endPos;
        startPos = _endPos;
        transform.position = _endPos;
        MapManager.instance.MoveEntity(myEntity, MapManager.instance.WorldToTilePos(endPos));
    }

    public void SetEndLookDir(Vector3 _lookDir)
    {
        endLookDir = Quaternion.LookRotation(_lookDir);
    }

    public override void SetIsActive(bool _isActive)
    {
        this.isActive = _isActive;
        // The damage handler is only looked up in Init, so before that only the flag changes.
        if (damageHandler) damageHandler.SetActive(this.isActive);
    }

    void Fall()
    {
        FxManager.instance.PlayPuff(transform.position);

        GameEventManager.instance.EnemyFalls(this.gameObject);


        SetDead();
    }
    public override void SetDead()
    {

        // Order: off the map, marked dead, hidden (which may release the object to its pool),
        // deactivated, then OnDied.
        MapEntity me = GetComponent<MapEntity>();
        MapManager.instance.RemoveEntity(me);
        OnRemovedFromMap?.Invoke();
        isDead = true;

        this.SetVisible(false);
        this.SetIsActive(false);
        OnDied?.Invoke();

    }

    public override void SetVisible(bool _vis)
    {
        // Captured before isVisible is overwritten, so the pool release below happens only on a
        // shown-to-hidden change.
        bool wasVisible = isVisible;
        foreach(var obj in visableObj)
        {
            if(obj == null)
            {
                Debug.LogError(transform.name + "vis obj not attached to driven behaviour");
                continue;
            }
            obj.SetActive(_vis);

        }
        isVisible = _vis;
        // A non-solid enemy never blocks tiles; a solid one blocks only while visible.
        if (isSolid)
        {
            myEntity.SetSolid(_vis);
        }
        else
        {
            myEntity.SetSolid(false);
        }
        Collider col = GetComponent<Collider>();
        if (col)
        {
            col.enabled = _vis;
        }
        OnSetVisible?.Invoke(_vis);
        // Hiding a shown enemy that belongs to a pool also returns it to the pool; one already
        // hidden, e.g. dead when a save with an invisible state is applied, is not released again.
        if(pool!=null && !_vis && wasVisible)
            pool.Release(this.gameObject);


    }



    public void Appear()
    {
        FxManager.instance.PlayerBeamFX(transform.position);
        SetIsActive(true);
        SetVisible(true);
        GameEventManager.instance.EnemySpawned(this.gameObject);
    }


    /// <summary>
    /// Making the enemy visible here never triggers a pool release, since that needs a hide.
    /// </summary>
    public override void SetDefaultValues()
    {
        this.isDead = false;
        SetVisible(true);
        this.startPos = myEntity.GetTilePos();
        this.endPos = myEntity.GetTilePos();
        this.currLifeTime = lifetime;
    }

    /// <summary>
    /// Brings a dead or pooled enemy back: full health, and OnReset lets its listeners reset the
    /// behaviour tree's variables.
    /// </summary>
    public override void ResetToAlive()
    {
        this.isDead = false;
        if (damageHandler) damageHandler.ResetHealth();
        OnReset?.Invoke();
    }

    /// <summary>
    /// Blocks OnStepStart and OnStepEnd only; a movement coroutine already running still runs to
    /// the end.
    /// </summary>
    public void Freeze(bool _input)
    {
        this.frozen = _input;
    }

    //save

    struct SaveInfos
    {
        /// <summary>
        /// Boxed into an object by GetSaveInfos, and ApplySave casts it back, so ApplySave must get
        /// this struct or the cast throws.
        /// </summary>
        public Vector3Int tilePos;
        public bool isDead;
        public bool isActive;
        public bool isVisible;
        public SaveInfos(Vector3Int tilePos,bool isDead,bool isActive,bool isVisible)
        {
            this.tilePos = tilePos;
            this.isDead = isDead;
            this.isActive = isActive;
            this.isVisible = isVisible;
        }
    }

    public object GetSaveInfos()
    {
        return new SaveInfos(this.myEntity.GetTilePos(), isDead, isActive, isVisible);
    }

    public void ApplySave(object _infos)
    {
        if (_infos == null)
        {
            Debug.LogError("No _infos for " + transform.name);
            return;
        }
        SaveInfos infos = (SaveInfos)_infos;
        startPos = infos.tilePos;
        endPos = infos.tilePos;
        
        {
            // The tile position goes to MoveEntity as is, unlike SetEndPos, which converts it
            // through WorldToTilePos.
            MapManager.instance.MoveEntity(myEntity,infos.tilePos);
            transform.position = startPos;
            SetIsActive(infos.isActive);
        }

        isDead = infos.isDead;
        isActive = infos.isActive;
        // Visibility is applied last, after the flags are restored, so a saved hidden state on a
        // shown pooled enemy releases it.
        SetVisible(infos.isVisible);

    }
    /// <summary>
    /// After this call, Release or hiding a shown enemy sends the object back to the given pool.
    /// </summary>
    public void InitPoolable(ObjectPool<GameObject> pool)
    {
        hasParentPool = true;
        this.pool = pool;
    }
    public void Release()
    {
        // Without a pool set, Release does nothing.
        if(hasParentPool)
            pool.Release(this.gameObject);
    }
}
