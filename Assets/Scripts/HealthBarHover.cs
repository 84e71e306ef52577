/*
 * Hides the health bar and the optional countdown bar at start. Show then toggles both, so they
 * appear and disappear together.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarHover : MonoBehaviour
{
    [SerializeField] private HealthBar healthBar;
    [SerializeField] private CountdownBar countdownBar;
    void Start()
    {
        healthBar.Hide();
        // The countdown bar may be unassigned, hence the checks.
        if (countdownBar) countdownBar.Hide();
    }

    public void Show(bool input)
    {
        if(input)
        {
            healthBar.Show();
            if (countdownBar) countdownBar.Show();
        }

        else
        {
            healthBar.Hide();
            if (countdownBar) countdownBar.Hide();
        }
    }
}
