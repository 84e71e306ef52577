/*
 * Targeting asset that aims at one tile under a mouse or keyboard-driven aim point and draws a
 * laser line to it from the player's start position, marked ok or denied by a physics
 * line-of-sight test and by the walkable and grounded rules its flags select. InitTargeting
 * creates the line and marker once and resets the aim point; each DoTargeting resolves the tile,
 * then SetValidTarget or SetInvalidTarget writes the affected tiles and recolours line and marker.
 * lastAimTile limits the sound event to frames where the aimed tile changes, and EndTargeting
 * hides both visuals.
 */
using static CustomStructs;
using UnityEngine;

[CreateAssetMenu(fileName = "TargetLineOfSight", menuName = "Tools/Targeting/LineOfSight")]
public class TargetLineOfSight : TargetBase
{

    [SerializeField] LayerMask layerMask;
    [SerializeField]LineRenderer laserLinePrefab;
    [SerializeField]Color denyColor = Color.red;
    [SerializeField]Color okColor = Color.cyan;
    [SerializeField]bool freeFieldsAllowed = true;
    [SerializeField]TargetMark freeFieldMarkPrefab;
    [SerializeField] Sprite okSprite;
    [SerializeField] Sprite denySprite;
    [SerializeField] bool blockedFieledAllowed;

    LineRenderer laserLine;
    TargetMark freefieldMark;
    bool isVisible = false;
    MapTile lastAimTile;

    Vector3 joyAimPos;
    Vector3Int lastNotGrounded = Vector3Int.zero;
    MapTile mouseOverTile = null;


    public override void InitTargeting(ToolData data)
    {
        if (laserLine == null)
        {
            laserLine = Instantiate(laserLinePrefab);
            laserLine.positionCount = 2;
        }
        if(freefieldMark == null)
        {
            freefieldMark = Instantiate(freeFieldMarkPrefab);
        }

        // The visuals are switched on by the first DoTargeting call, not here.
        isVisible = false;
        joyAimPos = data.playerPosAtEffectStart;
    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {

        if (isVisible == false)
        {
            laserLine.enabled = true;
            freefieldMark.SetActive(true);
            isVisible = true;
        }

        UpdateJoyAimingPos(input);

        if(input.MouseIsAktive == false)
        {
            // Without the mouse the keyboard aim point is used; with it, the aim point follows the
            // mouse, so switching back continues from there.
            mouseOverTile = GetMouseOverTile(data.GetUser().GetTilePosition().y, joyAimPos);
        }
        else
        {
            mouseOverTile = GetMouseOverTile(data.GetUser().GetTilePosition().y, input.MouseWorldPosition);
            joyAimPos = input.MouseWorldPosition;
        }

        if (mouseOverTile != null)
        {
            // MissedTiles holds the aimed tile whether or not it turns out valid; with no tile
            // under the aim it keeps its earlier value.
            data.MissedTiles = new MapTile[] { mouseOverTile };
        }
        laserLine.SetPosition(0, data.playerPosAtEffectStart);

        if (mouseOverTile != null)
        {


            RaycastHit hit;
            bool lineOfSightBlocked = Physics.Linecast(data.playerPosAtEffectStart, mouseOverTile.TilePos, out hit, layerMask);
            bool hitTargetTile = false;
            // With freeFieldsAllowed off, any walkable tile is rejected before the sight test is
            // looked at.
            if (MapManager.instance.IsWalkable(mouseOverTile.TilePos) && freeFieldsAllowed == false)
            {
                SetInvalidTarget(mouseOverTile, hit, data);
                return TargetState.NOVALIDTARGET;
            }

            if (lineOfSightBlocked)
            {
                // A hit on an entity standing on the aimed tile itself means the line reached the
                // target, so it does not count as blocked; a hit on any other collider does.
                MapEntity hitEntity = hit.transform.GetComponent<MapEntity>();
                if (hitEntity)
                {
                    if (hitEntity.GetTilePos() == mouseOverTile.TilePos)
                    {
                        hitTargetTile = true;
                    }
                }
            }

            var lineIsFree = !lineOfSightBlocked || hitTargetTile;
            // blockedFieledAllowed asks only for a free line; otherwise the tile must also be
            // walkable and grounded.
            if (blockedFieledAllowed)
            {
                if (lineIsFree)
                {
                    SetValidTarget(mouseOverTile, data);
                    return TargetState.TARGETVALID;
                }
            }
            else
            {
                if (lineIsFree && MapManager.instance.IsWalkable(mouseOverTile.TilePos) && MapManager.instance.IsGrounded(mouseOverTile.TilePos))
                {
                    SetValidTarget(mouseOverTile, data);
                    return TargetState.TARGETVALID;
                }

            }

            SetInvalidTarget(mouseOverTile, hit, data);

            return TargetState.NOVALIDTARGET;
        }

        // With no tile under the aim point, the affected tiles and the line end are left as they
        // were.
        return TargetState.NOVALIDTARGET;
    }

    void UpdateJoyAimingPos(CustomInput input)
    {
        // Moves the aim point 4 world units per second at full axis deflection.
        joyAimPos += input.KeyboardAimAxis * Time.deltaTime * 4;
    }

    void SetValidTarget(MapTile aimTile, ToolData data)
    {
        data.SetAffectedTiles(new MapTile[] { aimTile });
        laserLine.SetPosition(1, aimTile.TilePos);
        laserLine.startColor = okColor;
        laserLine.endColor = okColor;
        freefieldMark.transform.position = aimTile.TilePos;
        freefieldMark.SetFeedBack(okSprite, okColor);
        Debug.Log(aimTile.TilePos);

        if (lastAimTile != aimTile)
        {
            OnTargetAction?.Invoke(AudioEnums.Menu_Switch_Left, data.GetUser().GetUserGameObject().transform);
            lastAimTile = aimTile;
        }
    }

    void SetInvalidTarget(MapTile aimTile, RaycastHit raycastHit, ToolData data)
    {
        data.SetAffectedTiles(null);


        laserLine.SetPosition(1, aimTile.TilePos);
        laserLine.SetPosition(0, data.playerPosAtEffectStart);
        laserLine.startColor = denyColor;
        laserLine.endColor = denyColor;
        freefieldMark.transform.position = aimTile.TilePos;
        freefieldMark.SetFeedBack(denySprite, denyColor);

        if (lastAimTile != aimTile)
        {
            OnTargetAction?.Invoke(AudioEnums.Menu_Switch_Right, data.GetUser().GetUserGameObject().transform);
            lastAimTile = aimTile;
        }
        Debug.Log("deny");
    }

    public override void EndTargeting(ToolData data)
    {
        freefieldMark.SetActive(false);
        laserLine.enabled = false;
    }
}
