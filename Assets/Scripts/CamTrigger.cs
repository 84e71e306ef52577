using UnityEngine;

/// <summary>
/// Zone that fixes the camera over its own XZ position while the player is inside.
/// </summary>
public class CamTrigger : MonoBehaviour
{
    public bool smoothTransition;
    float gizmoYPos; //for gizmo
    public Color gizmoColor = new Color(0.0f, 1.0f, 0.0f, 0.3f);
    public bool drawOutline = true;
    public Color outlineColor = Color.green;

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            CameraController.instance.SetAtiveArea(this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CameraController.instance.ExitArea(this);
        }
    }

    private void OnDrawGizmosSelected()
    {

        // Sizes the gizmo to the main camera's orthographic view. Size 5 at 16:9 gives a 17.8 by
        // 10 rectangle.
        float camHeight = Camera.main.orthographicSize * 2; //calculate the screen height
        float screenWidth = camHeight * Camera.main.aspect; //calculate the screen wight

        //set Cube on position
        Vector3 boxCenter = new Vector3(transform.position.x, gizmoYPos, transform.position.z);
        Gizmos.color = gizmoColor; //set the color
        // Drawn as a flat slab on the XZ plane at gizmoYPos.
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
