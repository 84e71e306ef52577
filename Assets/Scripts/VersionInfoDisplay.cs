/*
 * Writes the configured game version into a text label at start, prefixed with the word version.
 */
using UnityEngine;
using TMPro;

public class VersionInfoDisplay : MonoBehaviour
{
    #region Fields

    [SerializeField] private GameVersionConfig gameConfig;
    [SerializeField] private TextMeshProUGUI label;

    #endregion

    #region Methods

    void Start()
    {
        label.text = "version " + gameConfig.gameVersion;
    }

    #endregion
}
