/*
 * Exposes a public Quit method that ends the running application.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
