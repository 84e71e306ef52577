/*
 * Flips a visibility flag each time something damages this object and pushes it to linked toggles
 * and GameObjects. Start, a hit and a loaded save each set the flag and then call UpdatePlatforms,
 * so the scene matches the flag.
 */
using JalveNor.Lorvatix.SerializableData;
using UnityEngine;

public class DamageTriggerAppear : MonoBehaviour, IToolDamage, ITempSaveable
{
    public EntityToggleVisibility[] drivenAppears;
    public GameObject[] onOBJ;
    public GameObject[] offOBJ;
    public bool visible = true;
    private void OnValidate()
    {
        if (drivenAppears == null)
        {
            Debug.LogError("WARNING NO DRIVEN APPEARS ADDED TO " + transform.name);
        }
    }
    private void Start()
    {
       
        UpdatePlatforms();
    }
    public int GetHealth()
    {
        return 0;
    }
    public bool IsPlayer() { return false; }
    /// <summary>
    /// Every hit toggles the state whatever the amount or hurter, so two hits restore the original
    /// layout.
    /// </summary>
    public void RemoveCompleteHealth(int _ammount, GameObject hurter)
    {
        visible = !visible;
        UpdatePlatforms();
    }

    /// <summary>
    /// onOBJ follows the flag and offOBJ gets its inverse, so with visible true the first set is
    /// active and the second inactive.
    /// </summary>
    void UpdatePlatforms()
    {
        foreach (EntityToggleVisibility drivenAppear in drivenAppears)
        {
            if (visible == true)
            {
                drivenAppear.SetVisible();
            }
            else
            {
                drivenAppear.Hide();
            }
        }
        foreach (GameObject obj in onOBJ)
        {
            obj.SetActive(visible);
        }
        foreach (GameObject obj in offOBJ)
        {
            obj.SetActive(!visible);
        }
    }

    public void ResetDamageModifier()
    {
        
    }

    public void SetDamageModifier(int modifier)
    {
        
    }

    public void SetHealth(int health)
    {
        
    }

    public object GetSaveInfos()
    {
        return visible;
    }

    public void ApplySave(object _infos)
    {
        // Expects the bool from GetSaveInfos; any other saved type makes this cast throw.
        bool loadedVisibility = (bool)_infos;
        visible = loadedVisibility;
        UpdatePlatforms();
    }

    private void OnDrawGizmosSelected()
    {
        foreach (EntityToggleVisibility drivenAppear in drivenAppears)
        {
            Gizmos.DrawSphere(drivenAppear.transform.position, 0.5f);
        }
    }
}
