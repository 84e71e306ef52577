using UnityEngine;

/// <summary>
/// Rotates the object to the camera's yaw only, so it faces the view but stays upright.
/// </summary>
public class BillboardOneAxis : MonoBehaviour {
    //Y ACHSE

    public Vector3 upVector;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Needs a camera tagged MainCamera. Otherwise Camera.main is null and this throws.
        Vector3 angles = Camera.main.transform.eulerAngles;
        angles.x = 0;
        angles.z = 0;

        transform.eulerAngles = angles;
    }
    /// <summary>
    /// Applies the same rotation in the editor, so the scene view matches play.
    /// </summary>
    void OnDrawGizmos() {
        Vector3 angles = Camera.main.transform.eulerAngles;
        angles.x = 0;
        angles.z = 0;

        transform.eulerAngles = angles;
    }
}
