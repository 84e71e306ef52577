/*
 * Carries the player along with this object: an object tagged Player that enters the trigger is
 * parented to it.
 */
using UnityEngine;

public class ParentTrigger : MonoBehaviour
{ 
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("TRIGGER ENTERED" +other.gameObject.tag);
        if(other.gameObject.tag == "Player")
        {
            other.transform.SetParent(this.transform);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("TRIGGER ENTERED" + other.gameObject.tag);
        if (other.gameObject.tag == "Player")
        {
            // On leaving, the player goes to this object's own parent, not to whatever parent it
            // had before entering.
            other.transform.SetParent(this.transform.parent);
        }
    }
}
