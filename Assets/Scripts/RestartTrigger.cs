/*
 * Reloads the active scene by name when an object carrying PlayerStats enters this collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerStats>())
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            
        }
    }
}
