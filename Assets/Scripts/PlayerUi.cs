/*
 * Keeps the player's health bar, money label and XP label in step with the player's stats.
 * Subscriptions to the serialized PlayerStats follow enable and disable, while those to the
 * GameEventManager singleton last from Start to OnDestroy. A player spawn stores the given
 * PlayerStatsData and redraws every display. Later stat changes and health removal redraw the
 * health bar and money label, money events rewrite only the money text, and XP events rewrite only
 * the XP text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// This class contains logic that handles the Player UI
/// </summary>
public class PlayerUi : MonoBehaviour
{
    #region Public fields
    public TextMeshProUGUI l_money;
    #endregion
    #region Serialized fields
    [SerializeField] private PlayerStats playerStats;
    #endregion
    #region Fields
    public HealthbarUi healthBar;
    public TextMeshProUGUI l_XP;
    /// <summary>
    /// Last stats snapshot received; UpdateUiLabels reads it, so a spawn or stats change must set
    /// it before that call.
    /// </summary>
    private PlayerStatsData playerStatsData;
    #endregion

    #region Unity methods
    private void OnEnable()
    {
        playerStats.OnStatsChanged += UpdatePlayerStats;
    }
    private void OnDisable()
    {
        playerStats.OnStatsChanged -= UpdatePlayerStats;
    }

    private void Start()
    {
        // Start runs after OnEnable, so GameEventManager.instance must already exist here; it is
        // dereferenced again in OnDestroy.
        GameEventManager.instance.OnMoneyChanged += UpdateMoneyLabel;
        GameEventManager.instance.OnHealthRemoved += UpdatePlayerStats;
        GameEventManager.instance.OnXPAdded += UpdateXPLabel;
        GameEventManager.instance.OnXPRemoved += UpdateXPLabel;
        GameEventManager.instance.OnPlayerSpawned += Initialize;
    }

    private void OnDestroy()
    {
        GameEventManager.instance.OnMoneyChanged -= UpdateMoneyLabel;
        GameEventManager.instance.OnHealthRemoved -= UpdatePlayerStats;
        GameEventManager.instance.OnXPAdded -= UpdateXPLabel;
        GameEventManager.instance.OnXPRemoved -= UpdateXPLabel;
        GameEventManager.instance.OnPlayerSpawned -= Initialize;
    }

    private void Initialize(PlayerStatsData playerStatsData, GameObject player)
    {
        this.playerStatsData = playerStatsData;
        UpdatePlayerStats(playerStatsData);
        // Replaces the money text that UpdatePlayerStats just took from PlayerStats.GetMoney with
        // the spawn data's value.
        UpdateMoneyLabel(playerStatsData.Money);
        UpdateXPLabel(playerStatsData.XP);
        // UpdatePlayerStats above has already drawn the health bar, so this draws it again from
        // the same stored data.
        UpdateUiLabels();
    }
    #endregion

    /// <summary>
    /// This method updates the UI labels.
    /// </summary>
    public void UpdateUiLabels()
    {
        healthBar.UpdateHealthUI(playerStatsData.Health,
                                    playerStatsData.HealthLoadingPoints,
                                    playerStatsData.PointsNeededForLoading,
                                    playerStatsData.MaxHealth);
    }

    /// <summary>
    /// This method updates the players stats.
    /// </summary>
    /// <param name="_playerStats"> PlayerStats </param>
    private void UpdatePlayerStats(PlayerStatsData _playerStats)
    {
        playerStatsData = _playerStats;
        healthBar.UpdateHealthUI(_playerStats.Health,
                                    _playerStats.HealthLoadingPoints,
                                    _playerStats.PointsNeededForLoading,
                                    _playerStats.MaxHealth);
        // Money is read from the serialized PlayerStats component, not from the passed data, so
        // the label follows that component.
        UpdateMoneyLabel(playerStats.GetMoney());
    }

    /// <summary>
    /// This method updates the money label.
    /// </summary>
    /// <param name="_money"> new money value </param>
    private void UpdateMoneyLabel(int _money)
    {
        l_money.text = $"{_money}";
    }

    private void UpdateXPLabel(int xp)
    {
        l_XP.text = $"{xp}";
    }
}
