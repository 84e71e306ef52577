/*
 * Shows one of eight arrow sprites for a grid direction on the X–Z plane, and toggles the renderer
 * while tracking its state in IsActive. In the editor, OnValidate fills empty renderer and
 * animator references from the same GameObject.
 */
using UnityEngine;

public class DirectionMark : MonoBehaviour
{
    [SerializeField] private Sprite Left;
    [SerializeField] private Sprite Right;
    [SerializeField] private Sprite Up;
    [SerializeField] private Sprite Down;
    [SerializeField] private Sprite UpRight;
    [SerializeField] private Sprite UpLeft;
    [SerializeField] private Sprite DownLeft;
    [SerializeField] private Sprite DownRight;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Animator animator;

    private bool isActive = false;

    public bool IsActive { get { return isActive; } }

    private void OnValidate()
    {
        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if(animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Up and down run along Z, not Y: (0,0,1) is Up, and (-1,0,1) is UpLeft. Vector3Int.left and
    /// Vector3Int.right are (-1,0,0) and (1,0,0).
    /// </summary>
    public void SetSprite(Vector3Int dir)
    {
        if(dir == Vector3Int.left)
        {
            spriteRenderer.sprite = Left;
        }
        else if(dir == Vector3Int.right)
        {
            spriteRenderer.sprite = Right;
        }
        else if (dir == new Vector3Int(0, 0, 1))
        {
            spriteRenderer.sprite = Up;
        }
        else if (dir == new Vector3Int(0, 0, -1))
        {
            spriteRenderer.sprite = Down;
        }
        else if (dir == new Vector3Int(1, 0, 1))
        {
            spriteRenderer.sprite = UpRight;
        }
        else if (dir == new Vector3Int(-1, 0, 1))
        {
            spriteRenderer.sprite = UpLeft;
        }
        else if (dir == new Vector3Int(-1, 0, -1))
        {
            spriteRenderer.sprite = DownLeft;
        }
        else if (dir == new Vector3Int(1, 0, -1))
        {
            spriteRenderer.sprite = DownRight;
        }
        else if (dir == new Vector3Int(0, 0, 0))
        {
            spriteRenderer.sprite = DownRight;
        }
        else
        {
            // Any other vector, such as (0,1,0) or (2,0,0), leaves the current sprite unchanged.
            Debug.LogWarning("Invalid direction passed to SetSprite: " + dir);
        }
    }

    public void SetActive(bool input)
    {
        // Only the renderer is toggled and the GameObject stays active. IsActive reports this same
        // flag.
        spriteRenderer.enabled = input;
        isActive = input;
    }
}
