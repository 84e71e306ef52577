/*
 * Shows a localized message and plays a sound for each shop transaction result reported by the
 * shop manager. Each message stays for two seconds, then the label is cleared.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class ShopFeedback : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI label;
    [SerializeField] string soundIDbought = "bought";
    [SerializeField] string soundIDnoMoney = "noMoney";
    [SerializeField] string soundIDdontNeed = "dontNeed";

    [SerializeField] LocalizedString successText;
    [SerializeField] LocalizedString noMoneyText;
    [SerializeField] LocalizedString alreadyOwningText;

    Coroutine showSequence;

    private void Start()
    {
        ShopManager.instance.OnTransactionDone += TransactionDone;
        // Starts empty, so no text shows until the first transaction.
        label.text = "";
    }

    private void OnDestroy()
    {
        ShopManager.instance.OnTransactionDone -= TransactionDone;
    }

    private void TransactionDone(ShopManager.ShopTransaction shopTransaction)
    {
        // A new result stops the running timer first, so an older message's timer cannot clear the
        // newer text early. Example: with results at 0 s and 1 s and no stop, the first timer
        // would blank the label at 2 s, leaving the second message up for one second instead of
        // two.
        if (showSequence != null)
        {
            StopCoroutine(showSequence);
        }

        if(shopTransaction.transactionResult == ShopManager.TransactionResult.notEnoughMoney)
        {
            showSequence = StartCoroutine(ShowFeedback(noMoneyText.GetLocalizedString()));
            //play sound here
            AudioController.Play(soundIDnoMoney);
            return;
        }
        if (shopTransaction.transactionResult == ShopManager.TransactionResult.success)
        {
            showSequence = StartCoroutine(ShowFeedback(successText.GetLocalizedString()));
            //play sound here
            AudioController.Play(soundIDbought);
            return;
        }
        // Results other than these three get no text and no sound.
        if (shopTransaction.transactionResult == ShopManager.TransactionResult.allreadyOwning)
        {
            showSequence = StartCoroutine(ShowFeedback(alreadyOwningText.GetLocalizedString()));
            //play sound here
            AudioController.Play(soundIDdontNeed);
            return;
        }
    }

    private System.Collections.IEnumerator ShowFeedback(string feedbackText)
    {
        label.text = feedbackText;
        // Counts scaled game time.
        yield return new WaitForSeconds(2);
        label.text = "";
        yield return null;
    }
}
