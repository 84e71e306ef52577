using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopUpText : MonoBehaviour
{
    public static PopUpText instance;
    public TextMeshProUGUI label;
    public Image hintImage;
    private Coroutine currentCoroutine;

    void Awake()
    {
        instance = this;
        label.text = "";
        hintImage.enabled = false;
    }

    /// <summary>
    /// A new popup cancels the running one; its text is simply overwritten, and a hint image it
    /// enabled is hidden until the new popup shows its own.
    /// </summary>
    public void ShowPopup(string _text, float duration = 2, Sprite _hintSprite = null, bool waitForClick = false)
    {
        hintImage.enabled = false;
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        if (!waitForClick)
        {
            currentCoroutine = StartCoroutine(Popup(_text, duration, _hintSprite));
        }
        else
        {
            currentCoroutine = StartCoroutine(PopupWaitForClick(_text, _hintSprite));
        }

    }

    IEnumerator PopupWaitForClick(string _text, Sprite _hintSprite)
    {
        label.text = _text;

        if (_hintSprite)
        {
            hintImage.enabled = true;
            hintImage.sprite = _hintSprite;
        }

        bool clicked = false;
        // The key or click that opened the popup does not dismiss it: the check starts next frame.
        yield return null;
        while (!clicked)
        {
            // Any key or the Fire1 button dismisses the popup.
            if (Input.anyKeyDown || Input.GetButtonDown("Fire1"))
                clicked = true;
            yield return null;
        }

        label.text = "";
        if (_hintSprite)
        {
            hintImage.enabled = false;
        }

        // Clearing the handle lets the next ShowPopup skip StopCoroutine on a finished routine.
        currentCoroutine = null;
    }

    IEnumerator Popup(string _text, float duration = 2, Sprite _hintSprite = null)
    {
        label.text = _text;
        if (_hintSprite)
        {
            hintImage.enabled = true;
            hintImage.sprite = _hintSprite;
        }
        yield return new WaitForSeconds(duration);
        label.text = "";
        if (_hintSprite)
        {
            hintImage.enabled = false;
        }
        currentCoroutine = null;
    }
}
