/*
 * Popup that shows a tool's name and shop description, scaling in with a bounce tween, then waits
 * for a Fire1 or any key press and scales back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ToolShowInfoPopup : MonoBehaviour
{
    [SerializeField] RectTransform tweenTransform;

    [SerializeField] Image toolImage;
    [SerializeField] TextMeshProUGUI labelToolName;
    [SerializeField] TextMeshProUGUI labelToolDescription;

    private void Start()
    {
        Hide();
    }

    public void ShowPopup(ToolBase tool)
    {
        // Stopping the earlier coroutine first keeps its wait loop from shrinking the newly shown
        // popup.
        StopAllCoroutines();
        StartCoroutine(ShowingTool(tool));
    }

    IEnumerator ShowingTool(ToolBase tool)
    {
        tweenTransform.anchoredPosition = Vector2.zero;
        tweenTransform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce);
        labelToolName.text = tool.ItemName;
        labelToolDescription.text = tool.GetShopDescription();
        bool clicked = false;


        // Waiting one frame keeps the same press that opened the popup from closing it straight
        // away.
        yield return null;
        while (!clicked)
        {
            if (Input.GetButtonDown("Fire1") || Input.anyKeyDown)
            {
                clicked = true;
            }

            yield return null;
        }

        // The popup stays at zero scale until the next ShowPopup call.
        tweenTransform.DOScale(Vector3.zero, 0.7f).SetEase(Ease.InBack);
    }

    void Hide()
    {
        tweenTransform.localScale = Vector3.zero;
    }
}
