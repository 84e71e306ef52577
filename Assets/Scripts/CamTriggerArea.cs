using UnityEngine;

/// <summary>
/// Zone that copies refCam's size and position onto the controller's camera while the player is
/// inside.
/// </summary>
public class CamTriggerArea : MonoBehaviour
{
    [SerializeField] Camera refCam;
    float gizmoYPos; //for gizmo
    public Color gizmoColor = new Color(0.0f, 1.0f, 0.0f, 0.3f);
    public bool drawOutline = true;
    public Color outlineColor = Color.green;

    private void OnTriggerEnter(Collider other)
    {
       
        if (other.gameObject.tag == "Player")
        {
            // Setting the mode first turns off the CinemachineBrain, so the position set below is
            // not overwritten.
            CameraController.instance.SetMode(CameraController.CameraModes.FIXEDMODE);
            CameraController.instance.SetZoomDistance(refCam.orthographicSize);
            CameraController.instance.SetFixedPos(refCam.transform.position);
        }
    }

    //when the Player exits the trigger box, set the camera mode back to game mode
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Turns the brain back on before the camera is reset to its starting values.
            CameraController.instance.SetMode(CameraController.CameraModes.GAMEMODE);
            CameraController.instance.ResetCamValues();
            CameraController.instance.ResetZoom();
        }
    }

    /// <summary>
    /// The gizmo shows refCam's view, not the trigger's own bounds.
    /// </summary>
    private void OnDrawGizmos()
    {
        //calculate the corner of the cam view
        float camHeight = refCam.orthographicSize * 2; //calculate the screen height
        float screenWidth = camHeight * refCam.aspect; //calculate the screen wight

        //set Cube on position
        Vector3 boxCenter = new Vector3(refCam.transform.position.x, gizmoYPos, refCam.transform.position.z);
        Gizmos.color = gizmoColor; //set the color
        Gizmos.DrawCube(boxCenter, new Vector3(screenWidth, 0.01f, camHeight)); //drawing the gizmo cube

        //draw simple outlines
        if (drawOutline)
        {
            Gizmos.color = outlineColor; //set the color of the outline  
            Vector3 bounds = new Vector3(screenWidth / 2, 0, camHeight / 2); //calculate the bounds from the center for every border

            Vector3[] boxCorners = new Vector3[4]
            { //get the corners of the gizmo cube
            boxCenter + new Vector3(-bounds.x, 0, -bounds.z),
            boxCenter + new Vector3(-bounds.x, 0,  bounds.z),
            boxCenter + new Vector3( bounds.x, 0,  bounds.z),
            boxCenter + new Vector3( bounds.x, 0, -bounds.z) };

            //drawing a line from corner 1 - 2, 2-3, 3-4, 4-1
            Gizmos.DrawLine(boxCorners[0], boxCorners[1]);
            Gizmos.DrawLine(boxCorners[1], boxCorners[2]);
            Gizmos.DrawLine(boxCorners[2], boxCorners[3]);
            Gizmos.DrawLine(boxCorners[3], boxCorners[0]);
        }
    }
}
