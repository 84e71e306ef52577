/*
 * Targeting asset that picks the single map tile under an aim point: the mouse world position
 * under mouse-and-keyboard, otherwise a point moved from the player's start by KeyboardAimAxis.
 * InitTargeting creates the marker once, shows it and resets the aim. DoTargeting updates the
 * affected tile and the marker every frame, and EndTargeting hides the marker.
 */
using static CustomStructs;
using UnityEngine;

[CreateAssetMenu(fileName = "Target MouseOver", menuName = "Tools/Targeting/Target MouseOver")]
public class TargetMouseOver : TargetBase
{
    [SerializeField]
    private GameObject aimMarkPrefab;
    private GameObject aimMark;

    private Vector3 joyAimPos;
    MapTile mouseOverTile;

    public override void InitTargeting(ToolData data)
    {
        if(aimMark == null)
        {
            aimMark = Instantiate(aimMarkPrefab);
        }

        aimMark.SetActive(true);

        joyAimPos = data.playerPosAtEffectStart;
        mouseOverTile = null;
    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {
        UpdateJoyAimingPos(input);
        if (input.scheme != InputScheme.MouseAndKeyboard)
        {
            // The tile lookup uses the height of the user's current tile, while the aim point
            // starts at playerPosAtEffectStart.
            mouseOverTile = GetMouseOverTile(data.GetUser().GetTilePosition().y, joyAimPos);
        }
        else
        {
            mouseOverTile = GetMouseOverTile(data.GetUser().GetTilePosition().y, input.MouseWorldPosition);
            // Under the mouse scheme the aim point tracks the mouse, so a switch to another scheme
            // continues from the last mouse spot.
            joyAimPos = input.MouseWorldPosition;
        }


        if (mouseOverTile != null)
        {
            data.SetAffectedTiles(new MapTile[] { mouseOverTile });
            aimMark.transform.position = mouseOverTile.TilePos;
            return TargetState.TARGETVALID;
        }

        // No tile under the cursor clears the affected tiles and gives NOVALIDTARGET.
        data.SetAffectedTiles(null);
        return TargetState.NOVALIDTARGET;
    }

    void UpdateJoyAimingPos(CustomInput input)
    {
        joyAimPos += input.KeyboardAimAxis * Time.deltaTime * 4;
    }

    public override void EndTargeting(ToolData data)
    {
        aimMark.SetActive(false);
        mouseOverTile = null;
    }

    public override float GetTargetValue()
    {
        return 1;
    }
}
