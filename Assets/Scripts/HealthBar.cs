/*
 * Shows health as heart sprites: heart i is enabled only while i is below the value. Init stores
 * maxHealth and redraws with it, and UpdateBar redraws for the current health. Hide and Show
 * toggle the whole visGRP group.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{


    public Transform bar;
    public int maxHealth = 1;
    public SpriteRenderer[] hearts;
    [SerializeField] private Sprite fullSprite;
    [SerializeField] private Sprite emptySprite;
    [SerializeField] private GameObject visGRP;

    private void OnValidate()
    {
        if (visGRP == null)
        {
            Debug.LogError("Now vis group for healthbar  attached on " + transform.parent.name +  UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }

    public void Init(int _maxHealth)
    {
        maxHealth = _maxHealth;
        for (int i = 0; i < hearts.Length; i += 1)
        {
            if (i < maxHealth)
            {
                hearts[i].enabled = true;
            }
            else
            {
                hearts[i].enabled = false;
            }
        }
        UpdateBar(maxHealth);
    }

    public void UpdateBar(int _newHealth)
    {
        // Example: with 5 hearts, UpdateBar(3) enables hearts 0–2 and disables hearts 3–4. A value
        // above the heart count shows all hearts, and zero or less shows none.
        for (int i = 0; i < hearts.Length; i += 1)
        {
            if (i < _newHealth)
            {
                hearts[i].enabled = true;
            }
            else
            {
                hearts[i].enabled = false;
            }
        }
    }

    public void Hide()
    {
        visGRP.SetActive(false);
    }

    public void Show()
    {
        visGRP.SetActive(true);
    }
}
