/*
 * World switch that shows or hides a set of linked objects. On Awake, each assigned object is set
 * to the serialized isOn value and the switch sprite follows. Each interaction within useRange
 * flips isOn and applies it to both again, so the sprite and the objects stay in step. In the
 * editor, gizmos draw a line to each linked object and spheres coloured by the current state.
 */
using System;
using UnityEngine;
using JalveNor.Interactables;
using JalveNor.GarteLin.Extensions;

public class InteractableSetActiveSwitch : MonoBehaviour, IInteractor
{
    [SerializeField] private GameObject[] elementsToActivate;
    /// <summary>
    /// Starting state set in the inspector; at runtime it holds the current state flipped by each
    /// interaction.
    /// </summary>
    [SerializeField] private bool isOn;
    [SerializeField] private SpriteRenderer switchSpriteRenderer;
    [SerializeField] private Sprite offSprite;
    [SerializeField] private Sprite onSprite;

    /// <summary>
    /// CanInteract compares with a strict less-than, so a user exactly 2 units away is out of
    /// range.
    /// </summary>
    private float useRange = 2f;

    #region Unity Methods

    private void Awake()
    {
        if (elementsToActivate != null)
        {
            foreach (GameObject go in elementsToActivate)
            {
                // Empty slots are logged and skipped so the remaining objects still get their
                // state.
                if (go == null)
                {
                    Debug.LogError("WARNING NO DOOR ATTACHED TO " + transform.position.ToString());
                    continue;
                }
                go.SetActive(isOn);
            }
            // Only reached when the array exists; with a null array the sprite keeps whatever it
            // had in the scene.
            UpdateVisuals(isOn);
        }
        else
        {
            Debug.LogError("WARNING NO DOOR ATTACHED TO " + transform.position.ToString());
        }
    }

    #endregion

    #region IInteractable

    public bool CanInteract(GameObject user)
    {
        return Vector3.Distance(user.transform.position, transform.position) < useRange;
    }

    public void Interact(Action<bool> interactionDone, GameObject user)
    {
        ToggleActive();
    }

    #endregion

    private void ToggleActive()
    {
        isOn = !isOn;
        UpdateVisuals(isOn);
        foreach (GameObject go in elementsToActivate)
        {
            if (go != null)
                go.SetActive(isOn);
        }
    }

    private void UpdateVisuals(bool _isOn)
    {
        if (_isOn)
        {
            switchSpriteRenderer.sprite = onSprite;
        }
        else
        {
            switchSpriteRenderer.sprite = offSprite;
        }
    }

    private void OnDrawGizmos()
    {
        // The ?? fallback lets gizmos draw for a switch with no array assigned instead of throwing
        // in the editor.
        foreach (GameObject go in elementsToActivate ?? Array.Empty<GameObject>())
        {
            if (go != null)
                Gizmos.DrawLine(transform.position, go.transform.position);
        }
        // switch is green if on, and red if off
        if (!isOn)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        // Spheres are drawn after the colour is chosen, so the linked objects and the switch share
        // the on/off colour.
        foreach (GameObject go in elementsToActivate ?? Array.Empty<GameObject>())
        {
            if (go != null)
                Gizmos.DrawSphere(go.transform.position, 0.5f);
        }
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
