/*
 * Reveals a string one character at a time in a text field; a new SetText call cancels any reveal
 * still in progress.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TypeWriter : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textMesh;

    private float typingSpeed = 15.0f / 1000.0f;

    private void Start()
    {
        textMesh.text = "";
    }

    public void SetText(string fullText)
    {
        StopAllCoroutines();
        StartCoroutine(TypeText(fullText));
    }

    private IEnumerator TypeText(string fullText)
    {
        yield return null;
        textMesh.text = "";

        for(var i = 0; i < fullText.Length; i++)
        {
            textMesh.text += fullText[i];
            // About 15 ms per character, so 100 characters take roughly 1.5 s.
            yield return new WaitForSeconds(typingSpeed);
        }
    }
}
