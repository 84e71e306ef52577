/*
 * Each frame, even in edit mode, turns the object to face a serialized world-space point exposed
 * through a property.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FreeMoveHandleExample : MonoBehaviour
{
  [SerializeField]
  Vector3 m_TargetPosition = new Vector3(1, 0, 2);
  public Vector3 targetPosition
  {
    get { return m_TargetPosition; }
    set { m_TargetPosition = value; }
  }
  public virtual void Update()
  {
    transform.LookAt(m_TargetPosition);
  }
}
