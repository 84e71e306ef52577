/*
 * World pickup that hands its tool to any IToolUser entering its trigger, then hides itself and
 * announces the tool's collect sound. Its active flag is the state it saves and restores, so a
 * collected pickup comes back hidden after a load.
 */
using UnityEngine;

public class CollectableTrigger : MonoBehaviour, ISave
{
    [SerializeField] private ToolBase tool;

    public System.Action<AudioEnums> OnCollected;
    public SpriteRenderer sprite;
    public GameObject visObj;

    public bool isActive;

    public ToolBase ItemToGet { get => tool; }

    void OnTriggerEnter(Collider other)
    {
        IToolUser user = other.GetComponent<IToolUser>();

        if (user != null)
        {
            Collect(user);
        }
    }

    /// <summary>
    /// Only a pickup whose Collect took effect is deactivated and raises OnCollected.
    /// </summary>
    public virtual void Collect(IToolUser user)
    {
        if (tool)
        {
            // CanCollect is checked first, and Collect runs only if it passes.
            if (tool.CanCollect(user) && tool.Collect(user))
            {
                SetActive(false);

                OnCollected?.Invoke(tool.CollectSound);
            }
        }
    }

    public void SetActive(bool _input)
    {
        GetComponent<BoxCollider>().enabled = _input;
        sprite.gameObject.SetActive(_input);
        isActive = _input;

        visObj.SetActive(_input);
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    public void Init(ToolBase tool)
    {
        // The pickup's in-game sprite is taken from the tool's sprite asset.
        sprite.sprite = tool.SpriteAsset.InGameSrite;
        this.tool = tool;
    }

    public void RestorePersistentState(object state)
    {
        SetActive((bool)state);
    }

    public object CapturePersistantState()
    {
        return isActive;
    }

    /// <summary>
    /// Toggles only the collider; unlike SetActive, it leaves the visuals and the saved flag
    /// unchanged.
    /// </summary>
    public void CanBeCollected(bool input)
    {
        GetComponent<BoxCollider>().enabled = input;
    }
}
