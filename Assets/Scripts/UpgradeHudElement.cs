using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHudElement : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Image timerBar;
    [SerializeField] private TextMeshProUGUI textMeshProUGUI;

    private UpgradeData data;

    public UpgradeData Data => data;

    /// <summary>
    /// The timer bar and counter show only for timer-type upgrades; others show just the icon.
    /// </summary>
    public void Init(UpgradeData data)
    {
        icon.sprite = data.SpriteAsset.UiSprite;
        textMeshProUGUI.enabled = IsFrequentUpgrade(data);
        this.data = data;
        timerBar.enabled = IsFrequentUpgrade(data);
    }

    /// <summary>
    /// The bar fills as the remaining count drops, e.g. 2 left of 5 gives (5-2)/5 = 0.6. An initial
    /// amount of zero gives a non-finite ratio.
    /// </summary>
    public void SetLoading(int loading, int initActionAmmount)
    {
        textMeshProUGUI.text = loading.ToString();
        float ratio = (float)(initActionAmmount - loading) / initActionAmmount;
        timerBar.fillAmount = ratio;
    }

    /// <summary>
    /// With no data assigned yet, the timer bar stays off even when the element is activated.
    /// </summary>
    public void SetActive(bool active)
    {
        icon.enabled = active;
        textMeshProUGUI.enabled = active;
        if (data)
        {
			timerBar.enabled = active && IsFrequentUpgrade(data);
		}
		else
        {
			timerBar.enabled = false;
        }
    }

    private bool IsFrequentUpgrade(UpgradeData data)
    {
		if (data.UpgradeEffect != null && data.GetToolEffektModifier().upgradeType == UpgradeType.UpgradeTimer)
		{
            return true;
		}
        return false;
    }
}
