/*
 * Targeting asset for a three-way aim. InitTargeting creates three two-point laser lines on first
 * use and enables them. Every frame, DoTargeting writes the two cached side directions into slots
 * 1 and 2 of a reused three-element array, passes it to data.SetAimDir and always reports a valid
 * target. EndTargeting disables the lines, and GetTargetValue reports 3, one per direction.
 */
using static CustomStructs;
using UnityEngine;

[CreateAssetMenu(fileName = "Target Shotgun", menuName = "Tools/Targeting/TargetShotgun")]
public class TargetShotgun : TargetBase
{
    [SerializeField]
    private LineRenderer laserAimPrefab;
    private LineRenderer laserAimMain;
    private LineRenderer laserAimA;
    private LineRenderer laserAimB;

    Vector3 cachedMousePos = Vector3.zero;
    Vector3 cachedMainAimDir = Vector3.zero;

    Vector3Int cachedAimDirA = Vector3Int.zero;
    Vector3Int cachedAimDirB = Vector3Int.zero;

    Vector3Int[] cachedAimDirArray = new Vector3Int[3];


    public override void InitTargeting(ToolData data)
    {
        if(laserAimMain == null)
        {
            laserAimMain = Instantiate(laserAimPrefab);
            laserAimMain.positionCount = 2;
        }
        if (laserAimA == null)
        {
            laserAimA = Instantiate(laserAimPrefab);
            laserAimA.positionCount = 2;

        }
        if (laserAimB == null)
        {
            laserAimB = Instantiate(laserAimPrefab);
            laserAimB.positionCount = 2;

        }
        // Keeps at least three slots, so the indices 1 and 2 written in DoTargeting are in range.
        if (cachedAimDirArray == null || cachedAimDirArray.Length < 3)
        {
            cachedAimDirArray = new Vector3Int[3];
        }
        laserAimMain.enabled = true;
        laserAimA.enabled = true;
        laserAimB.enabled = true;
    }

    public override TargetState DoTargeting(ToolData data, CustomInput input)
    {
        // Slot 0 is not written here.
        cachedAimDirArray[1] = cachedAimDirA;
        cachedAimDirArray[2] = cachedAimDirB;
        data.SetAimDir(cachedAimDirArray);
        return TargetState.TARGETVALID;
    }

    public override void EndTargeting(ToolData data)
    {
        laserAimMain.enabled = false;
        laserAimA.enabled = false;
        laserAimB.enabled = false;
    }

    public override float GetTargetValue()
    {
        return 3;
    }
}
