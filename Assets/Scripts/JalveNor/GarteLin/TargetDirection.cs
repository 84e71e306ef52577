/*
 * Lets the player pick one cardinal direction around playerPosAtEffectStart, using the mouse or an
 * aim axis, and stores it in data.singleAimDir. An aim arrow sits one unit toward the aim. A
 * direction mark sits one tile the opposite way, pointing back. The arrow and mark instances are
 * created lazily and kept on the asset, so InitTargeting must run before DoTargeting or
 * EndTargeting uses them.
 */
using UnityEngine;

namespace JalveNor.GarteLin
{
    [CreateAssetMenu(fileName = "Target Direction", menuName = "Tools/Targeting/TargetDirection")]
    public class TargetDirection : TargetBase
    {
        /// <summary>
        /// The aim point carried between frames; InitTargeting resets it to the start position.
        /// </summary>
        Vector3 cachedMousePos = Vector3.zero;

        [SerializeField] private DirectionMark directionMarkPrefab;
        /// <summary>
        /// Stored on the asset, so one instance is reused by every use of this targeting asset.
        /// </summary>
        private DirectionMark directionMarkInstance;
        
        [SerializeField] private GameObject aimArrow;
        private GameObject aimArrowInstance ;
        
        

        private void InitPushMark()
        {
            // Created on first use, or again after the instance was destroyed.
            if (directionMarkInstance == null)
            {
                directionMarkInstance = Instantiate(directionMarkPrefab);
            }

            directionMarkInstance.SetActive(true);
        }

        public override void InitTargeting(ToolData data)
        {
            InitPushMark();

            if (aimArrowInstance == null)
            {
                aimArrowInstance =Instantiate(aimArrow);
            }

            // Starting at the user means a mouse aim stays invalid until the cursor is 0.5 units
            // away.
            cachedMousePos = data.playerPosAtEffectStart;
            aimArrowInstance.SetActive(true);
        }

        Vector3Int[] cachedAimDirArray = new[] { Vector3Int.zero };

        public override TargetState DoTargeting(ToolData data, CustomStructs.CustomInput input)
        {
            // The mouse is read only while targeting is held on the mouse scheme; otherwise a
            // non-zero aim axis steers.
            if (input.Targeting  && input.scheme == InputScheme.MouseAndKeyboard)
            {
                cachedMousePos = input.MouseWorldPosition;
            }
            else if(input.KeyboardAimAxis.magnitude != 0)
            {
                // Each frame it moves Time.deltaTime of the gap toward a point one unit along the
                // axis, about 1/60 per frame at 60 fps, so the aim drifts smoothly.
                cachedMousePos = Vector3.Lerp(cachedMousePos,data.playerPosAtEffectStart + input.KeyboardAimAxis.normalized,Time.deltaTime); 
            }


            // Flattening the height leaves only the horizontal offset to decide the direction.
            cachedMousePos.y = data.playerPosAtEffectStart.y;
            Vector3Int aimDir = VectorHelper.GetCardinalDirection(cachedMousePos - data.playerPosAtEffectStart);

            var newTarget =data.playerPosAtEffectStart + aimDir;
            // The event fires only when the direction changes, not every frame.
            if(aimDir != data.singleAimDir)
                GameEventManager.instance.NewTargetSelected(newTarget);
            data.singleAimDir = aimDir;
            
            UpdateAim(data.playerPosAtEffectStart,data.singleAimDir );
            UpdatePushMark(data);
            
   
            // A mouse aim within 0.5 units of the start counts as no target; keyboard aim is never
            // rejected here.
            if (Vector3.Distance(cachedMousePos, data.playerPosAtEffectStart) < 0.5f && input.scheme == InputScheme.MouseAndKeyboard)
            {
                ShowMarks(false);
                return TargetState.NOVALIDTARGET;
            }

            ShowMarks(true);
            return TargetState.TARGETVALID;
        }

        private void ShowMarks(bool visible)
        {
            directionMarkInstance.SetActive(visible);
            aimArrowInstance.SetActive(visible);
            
        }

        private void UpdateAim(Vector3 basePos,Vector3 aimDir)
        {
            // Placed one unit from the base along the aim and turned to face back at the base.
            aimArrowInstance.transform.position = basePos + aimDir.normalized;
            aimArrowInstance.transform.LookAt(basePos);
        }

        private void UpdatePushMark(ToolData data)
        {
            // Example: start (2,0,2) and aim (1,0,0) put the mark at (1,0,2) with sprite direction
            // (-1,0,0).
            Vector3Int pushEndPos = data.playerPosAtEffectStart - data.singleAimDir;
            directionMarkInstance.transform.position = pushEndPos;
            directionMarkInstance.SetSprite(-data.singleAimDir);
        }

        public override void EndTargeting(ToolData data)
        {
            // This hides both instances but keeps them for the next targeting.
            directionMarkInstance.SetActive(false);
            aimArrowInstance.SetActive(false);
        }
    }
}
