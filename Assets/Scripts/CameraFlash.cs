/*
 * Flashes a full-screen Image. Awake hides the image and sets its alpha to zero but keeps its
 * colour. DoFlash enables the image and starts a coroutine. The coroutine raises the alpha to
 * flashMaxAlpha over the first half of flashDuration and lowers it to zero over the second half.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraFlash : MonoBehaviour {
    public static CameraFlash instance;

    [SerializeField] private float flashDuration = 0.5f;
    [SerializeField] private float flashMaxAlpha = 1f;
    public Image flashImage;
    Color flashColor;

    void Awake() {
        instance = this;
        flashImage.enabled = false;
        if (flashImage != null) {
            flashColor = flashImage.color;
            flashColor.a = 0;
            flashImage.color = flashColor;
        }
    }

    public void DoFlash() {

        flashImage.enabled = true;
        StartCoroutine(DoingFash());
    }

    IEnumerator DoingFash() {
        // With the default duration of 0.5 s, each ramp takes 0.25 s. After 0.1 s of the first
        // ramp, the alpha is 0.4 times flashMaxAlpha.
        float halfDuration = flashDuration / 2;

        float elapsedTime = 0f;
        while (elapsedTime < halfDuration) {
            elapsedTime += Time.deltaTime;
            flashColor.a = Mathf.Lerp(0, flashMaxAlpha, elapsedTime / halfDuration);
            flashImage.color = flashColor;

            yield return null;
        }

        elapsedTime = 0f;

        while (elapsedTime < halfDuration) {
            elapsedTime += Time.deltaTime;
            flashColor.a = Mathf.Lerp(flashMaxAlpha, 0, elapsedTime / halfDuration);
            flashImage.color = flashColor;

            yield return null;
        }

        // The image stays enabled but fully transparent until the next flash.
        flashColor.a = 0f;
        flashImage.color = flashColor;

    }
}
