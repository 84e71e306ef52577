/*
 * Targeting asset that targets the user's own tile. InitTargeting makes that tile the only
 * affected tile and shows a marker object, created once and reused, at the user's position.
 * Targeting is always valid and worth 1, and EndTargeting hides the marker.
 */
using static CustomStructs;
using UnityEngine;

[CreateAssetMenu(fileName = "Target Self", menuName = "Tools/Targeting/Target Self")]
public class TargetSelf : TargetBase
{

    [SerializeField]
    private GameObject targetObject;
    private GameObject targetInstance;


    public override void InitTargeting(ToolData data)
    {
        // Uses the user's current tile position rather than playerPosAtEffectStart.
        MapTile playerTile = MapManager.instance.GetTile(data.GetUser().GetTilePosition());

        data.SetAffectedTiles(new MapTile[] { playerTile });
        if (targetInstance == null)
        {
            targetInstance = Instantiate(targetObject);
        }
        targetInstance.SetActive(true);

        targetInstance.transform.position = data.GetUser().GetTilePosition();
        Debug.Log("SELF" + Time.time);

    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {
        return TargetState.TARGETVALID;
    }

    public override float GetTargetValue()
    {
        return 1;
    }

    public override void EndTargeting(ToolData data)
    {

        targetInstance.SetActive(false);
    }
}
