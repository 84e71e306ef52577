/*
 * Links an element to up to four neighbours for directional navigation; the links are set in the
 * inspector and exposed read-only. In the editor it warns about links to itself and, while
 * selected, draws arrows to each neighbour. At runtime it forwards selection to a LevelSelectDot
 * on the same object if there is one.
 */
using UnityEngine;

public class NavigationElement : MonoBehaviour
{
    #region Attributes

    [SerializeField] private NavigationElement left;
    [SerializeField] private NavigationElement right;
    [SerializeField] private NavigationElement up;
    [SerializeField] private NavigationElement down;

    #endregion

    #region Fields

    private LevelSelectDot selectDot;

    #endregion

    #region Properties

    public NavigationElement Left
    {
        get => left;
    }

    public NavigationElement Right
    {
        get => right;
    }

    public NavigationElement Up
    {
        get => up;
    }

    public NavigationElement Down
    {
        get => down;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Runs in the editor when inspector values change; a link to itself is logged as an error, but
    /// the link is kept.
    /// </summary>
    private void OnValidate()
    {
        if (left == this)
        {
            Debug.LogError("WARNING left is self " + transform.name);
        }

        if (right == this)
        {
            Debug.LogError("WARNING right is self" + transform.name);
        }

        if (up == this)
        {
            Debug.LogError("WARNING up is self" + transform.name);
        }

        if (down == this)
        {
            Debug.LogError("WARNING down is self" + transform.name);
        }
    }

    private void Start()
    {
        // The dot is cached in Start, so a Select call made before Start finds no dot and does
        // nothing.
        selectDot = GetComponent<LevelSelectDot>();
    }

    public void Select()
    {
        if (selectDot)
        {
            selectDot.Select();
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Each set neighbour gets a cyan sphere of radius 0.3 at its position and an arrow from
        // this element to it; unset directions are skipped.
        if (left)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(left.transform.position, 0.3f);
            DrawArrow.ForGizmo(transform.position, left.transform.position);
        }

        if (right)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(right.transform.position, 0.3f);
            DrawArrow.ForGizmo(transform.position, right.transform.position);
        }

        if (up)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(up.transform.position, 0.3f);
            DrawArrow.ForGizmo(transform.position, up.transform.position);
        }

        if (down)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawSphere(down.transform.position, 0.3f);
            DrawArrow.ForGizmo(transform.position, down.transform.position);
        }
    }

    #endregion
}
