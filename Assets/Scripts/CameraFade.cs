/*
 * Fades a full-screen black Image in and out. Awake makes it transparent and sets the static
 * instance. Fade then raises or lowers the alpha by speed times frame time until it reaches 1 or
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraFade : MonoBehaviour {
    public Image fadeImage;

    public static CameraFade instance;

    void Awake() {
        fadeImage.color = Color.black;
        fadeImage.color = new Color(0, 0, 0, 0);
        instance = this;
    }

    public void FadeIn(float fadeSpeed = 2f) {
        StartCoroutine(Fade(fadeSpeed, false));
    }

    public IEnumerator Fade(float _speed, bool _fadeToBlack = true) {

        Debug.Log("FADING");
        // Fading out from black starts at full alpha, so the screen goes black at once before it
        // clears. With speed 2 it clears in about half a second.
        float curAlpha = 1;

        //FADE TO BLACK
        if (_fadeToBlack) {
            curAlpha = 0;
            while (curAlpha < 1) {
                curAlpha += Time.deltaTime * _speed;
                fadeImage.color = new Color(0, 0, 0, curAlpha);
                yield return null;
            }
            // The last loop step usually goes past the target, so the exact end alpha is set here.
            fadeImage.color = new Color(0, 0, 0, 1);
        }

        //FADE ALPHA
        else {
            while (curAlpha > 0) {
                curAlpha -= Time.deltaTime * _speed;
                fadeImage.color = new Color(0, 0, 0, curAlpha);
                yield return null;
            }
            fadeImage.color = new Color(0, 0, 0, 0);
        }
    }

}
