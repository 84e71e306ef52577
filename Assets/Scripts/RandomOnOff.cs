/*
 * Hides its object on Init with a 50 in 100 chance.
 */
using UnityEngine;

public class RandomOnOff : MonoBehaviour
{
    public void Init()
    {
        if (Random.Range(0, 100) < 50)
        {

            gameObject.SetActive(false);
        }
    }
}
