/*
 * Outlines this entity when GameEventManager selects a target on its tile, and removes the outline
 * when another tile is selected or the target is finished. It does this by setting _OutlineAlpha
 * on the renderer's material. It needs a MapEntity on the same GameObject and starts with the
 * outline off.
 */
using UnityEngine;

public class HighLight : MonoBehaviour
{
    [SerializeField] private Renderer spriteR;
    private MapEntity myEntity;

    private void Start()
    {
        myEntity = GetComponent<MapEntity>();
        GameEventManager.instance.OnNewTargetSelected += CheckIfHighlight;
        GameEventManager.instance.OnTargetFinished += HighlightOff;
        HighlightOff();
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnNewTargetSelected -= CheckIfHighlight;
        GameEventManager.instance.OnTargetFinished -= HighlightOff;
    }

    private void CheckIfHighlight(Vector3Int pos)
    {
        if (pos == myEntity.GetTilePos())
        {
            HighlightOn();
        }
        else
        {
            HighlightOff();
        }
    }

    private void HighlightOn()
    {
        spriteR.material.SetFloat("_OutlineAlpha", 1);
    }

    private void HighlightOff()
    {
        spriteR.material.SetFloat("_OutlineAlpha", 0f);
    }
}
