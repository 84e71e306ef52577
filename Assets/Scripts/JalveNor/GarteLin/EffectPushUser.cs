/*
 * Pushes the tool's user away from what it targeted. The push power is the asset's base power plus
 * the pushIncrease of every upgrade. The code picks one source of directions: the affected tiles
 * if there are any, else the aim direction list, else the single aim direction. For each direction
 * it pushes the user the opposite way, snapped by VectorHelper.GetCardinalDirection and scaled by
 * the power. Each push runs as a coroutine on the user's MonoBehaviour and is awaited, so several
 * targets give pushes one after another.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Rueckstoss Effect", menuName = "Tools/Effects/Rueckstoss")]
    public class EffectPushUser : EffecStrategy
    {
        [SerializeField] private int power = 1;

        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            IToolPush userPushable = data.GetUser().GetUserGameObject().GetComponent<IToolPush>();
            
            int extraRange = 0;
            // Null upgrades leave only the base power. Example: power 1 with upgrades adding 1 and
            // 2 gives pushPower 4.
            if (data.GetUpgrades() != null)
                foreach (ToolUpgrade upgrade in data.GetUpgrades())
                    extraRange += upgrade.pushIncrease;

            int pushPower = power + extraRange;
            // A total of zero ends the effect with no push. Example: power 1 with one upgrade of
            // pushIncrease -1.
            if (pushPower == 0)
                yield break;
            if (data.GetAffectedTiles() != null)
            {
                foreach (MapTile targetTile in data.GetAffectedTiles())
                {
                    if (targetTile != null)
                    {
                        // The offset from user to tile is negated, so the push points away from
                        // the tile and back past the user.
                        Vector3Int pushDir = VectorHelper.GetCardinalDirection(-((Vector3)targetTile.TilePos - data.GetUser().GetPosition()));
                        // Yielding the started coroutine waits for this push to finish before the
                        // next tile's push begins.
                        yield return data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>()
                            .StartCoroutine(userPushable.PushMe(pushDir * pushPower));
                    }
                    else
                        Debug.Log("DATA TARGET IS NULL");
                }
            }
            else if (data.GetAffectedTiles() == null)
            {
                // Used only when there are no tiles; a null aim list falls back to singleAimDir.
                if (data.GetAimDir() != null)
                {
                    foreach (var aimdir in data.GetAimDir())
                    {
                        // Negating the aim makes the user recoil opposite to where it aimed.
                        Vector3Int newDir = VectorHelper.GetCardinalDirection(-aimdir);
                        yield return data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>()
                            .StartCoroutine(userPushable.PushMe(newDir * pushPower));
                    }
                }
                else
                {
                    Vector3Int newDir = VectorHelper.GetCardinalDirection(-data.singleAimDir);
                    yield return data.GetUser().GetUserGameObject().GetComponent<MonoBehaviour>()
                        .StartCoroutine(userPushable.PushMe(newDir * pushPower));
                }
            }
            else
                Debug.Log("ShottCanceled");
            yield return null;
        }
    }
}
