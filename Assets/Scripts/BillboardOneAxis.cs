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
        Vector3 temp = Camera.main.transform.eulerAngles;
        temp.x = 0;
        temp.z = 0;

        transform.eulerAngles = temp;
    }
    /// <summary>
    /// Applies the same rotation in the editor, so the scene view matches play.
    /// </summary>
    void OnDrawGizmos() {
        Vector3 temp = Camera.main.transform.eulerAngles;
        temp.x = 0;
        temp.z = 0;

        transform.eulerAngles = temp;
    }
}
