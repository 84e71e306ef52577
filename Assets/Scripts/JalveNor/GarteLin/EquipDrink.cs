/*
 * Starts a coroutine on the user's MonoBehaviour that waits one second and then calls the callback
 * with false.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Drink", menuName = "Tools/Equip/Drink")]
    public class EquipDrink : EquipStrategy
    {
        public override void StartEquiping(IToolUser user,System.Action<bool> finished)
        {
            user.GetUserGameObject().GetComponent<MonoBehaviour>().StartCoroutine(Equipping(user,finished));
        }


        public IEnumerator Equipping(IToolUser _user, System.Action<bool> Callback)
        {
            Debug.Log("EQUIPPING TRIGGER");
            yield return new WaitForSeconds(1);
            // Reports false once, after the wait.
            Callback.Invoke(false);
        }
    }
}
