/*
 * Singleton UI overlay that introduces a character with a label and an image. Present runs the
 * whole sequence: InitVorsteller flashes the camera, fills the UI, notifies GameEventManager,
 * fades the canvas in and starts two counter-rotating backgrounds; after a hold, DisableVorsteller
 * fades out and stops the rotation. The fade and rotation coroutines are kept in fields so a new
 * fade replaces a running one and only one rotation runs at a time.
 */
using JalveNor.Helper;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static PlayerMovementTileBased;

public class Vorsteller : MonoBehaviour
{
    [SerializeField]
    private Canvas vortellerCanvas;
    [SerializeField]
    private CanvasGroup canvasGroup;
    private float rotationSpeed = 200f;
    private float fadeDuration = 0.2f;

    public static Vorsteller instance;

    [SerializeField]
    private TMPro.TextMeshProUGUI label;
    [SerializeField]
    private Image vorstellerImage;

    [SerializeField]
    private RectTransform bg01;
    [SerializeField]
    private RectTransform bg02;

    Coroutine rotationCoroutine;
    Coroutine fadeCoroutine;

    private void Awake()
    {
        // The last Awake sets the static instance; the canvas starts hidden and only FadeCanvas
        // turns it on.
        instance = this;
        vortellerCanvas.enabled = false;
    }

    public IEnumerator Present(string descriotion, Sprite image)
    {
        InitVorsteller(image, descriotion);
        // Waits fadeDuration, so the fade-in can finish first.
        yield return new WaitForSeconds(fadeDuration);

        float waitTimePresent = 2;
        // Holds about 2 seconds; a key press subtracts 10, so the loop ends at the next check.
        // Without input the whole Present takes about 0.2 + 2 + 0.2 = 2.4 seconds.
        while(waitTimePresent >= 0)
        {
            waitTimePresent -= Time.deltaTime;
            if(Input.anyKeyDown)
            {
                Debug.Log("KEY PRESSED");
                waitTimePresent -= 10;
            }
            yield return null;
        }

        DisableVorsteller();

       yield return new WaitForSeconds(fadeDuration);
    }

    public void InitVorsteller(Sprite sprite, string description)
    {
        CameraFlash.instance.DoFlash();
        
        label.text = description;
        vorstellerImage.sprite = sprite;

        GameEventManager.instance.VorstellerStarted();


        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(FadeCanvas(true));


        if(rotationCoroutine == null)        
            rotationCoroutine = StartCoroutine(Rotate());
    }

    public void DisableVorsteller()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(FadeCanvas(false));

        if (rotationCoroutine != null)
        {
            StopCoroutine(rotationCoroutine);
            rotationCoroutine = null;
        }
    }

    private IEnumerator Rotate()
    {
        while (true)
        {
            bg01.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
            bg02.Rotate(0f, 0f, -rotationSpeed * Time.deltaTime);


            yield return null; // wait for next frame
        }
    }

    private IEnumerator FadeCanvas(bool fadeIn)
    {
        float startAlpha = fadeIn ? 0f : 1f;
        float endAlpha = fadeIn ? 1f : 0f;
        float elapsedTime = 0f;

        if(fadeIn)
        {
            vortellerCanvas.enabled = true;
        }

        // elapsedTime / fadeDuration may pass 1 on the last frame; Mathf.Lerp clamps it, and the
        // line after the loop sets the exact end alpha.
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, elapsedTime / fadeDuration);
            yield return null;
        }

        canvasGroup.alpha = endAlpha;


        if(!fadeIn)
        {
            vortellerCanvas.enabled = false;
        }
    }
}
