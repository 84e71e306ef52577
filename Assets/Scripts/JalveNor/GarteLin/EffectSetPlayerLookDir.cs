/*
 * Turns the user's animator toward the target. It uses the affected tiles first, then the aim
 * direction list, then singleAimDir. With several tiles or directions each call replaces the last,
 * so the final one decides the look direction.
 */
using System.Collections;
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "SetPlayerLookDir", menuName = "Tools/Effects/LookTowardsTargets")]
    public class EffectSetPlayerLookDir : EffecStrategy
    {
        public override IEnumerator DoingEffectViaUser(ToolData data)
        {
            if (data.GetAffectedTiles() != null)
            {
                foreach (MapTile tile in data.GetAffectedTiles())
                {
                    // Measured from the position recorded at effect start, so the user's movement
                    // in earlier effects does not change it.
                    Vector3 dirToTargetTile =  tile.TilePos - data.playerPosAtEffectStart;
                    data.GetUser().SetAnimtorLookDir(dirToTargetTile);
                }
            }
            else if (data.GetAimDir() != null)
            {
                foreach (var aimdir in data.GetAimDir())
                {
                    data.GetUser().SetAnimtorLookDir(aimdir);
                }
            }
            else
            {
                data.GetUser().SetAnimtorLookDir(data.singleAimDir);
            }

            yield return null;
        }
    }
}
