/*
 * Shows and hides groups of UI objects. It can pop popup objects to full scale with a bouncing
 * DOTween animation, set their scale instantly, or punch-scale its own transform.
 */
using UnityEngine;
using DG.Tweening;

public class UiTweener : MonoBehaviour
{
    #region Fields

    [SerializeField] private RectTransform[] popupObjects;
    [SerializeField] private GameObject[] appearObjects;

    private bool isAppearing = false;

    #endregion

    #region Methods

    public void Appear()
    {
        // isAppearing blocks a new Appear until a popup's half-second scale tween completes.
        if (isAppearing) { return; }
        isAppearing = true;
        foreach (var popup in popupObjects)
        {
            popup.gameObject.SetActive(true);
            // The tween starts from the current scale, so popups only visibly grow if they were
            // scaled down first, for example to zero by Show(false).
            popup.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                isAppearing = false;
            });

        }
        foreach (var appearObject in appearObjects)
        {
            appearObject.SetActive(true);
        }
    }

    public void Dissapear()
    {
        foreach (var popup in popupObjects)
        {
            // This only deactivates the popups and leaves their scale as is, unlike Show(false),
            // which also sets it to zero.
            popup.gameObject.SetActive(false);
        }

        foreach (var appearObject in appearObjects)
        {
            appearObject.SetActive(false);
        }
    }

    public void Show(bool show)
    {
        if (show)
        {
            foreach (var popup in popupObjects)
            {
                popup.transform.localScale = Vector3.one;
                popup.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var popup in popupObjects)
            {
                popup.transform.localScale = Vector3.zero;
                popup.gameObject.SetActive(false);
            }
        }
    }

    public void Bounce()
    {
        transform.DOPunchScale(Vector3.one * .5f, .5f, 10, 1);
    }

    #endregion
}
