/*
 * Holds an UpgradeType value on a GameObject, set in the Inspector.
 */
using UnityEngine;

public class UpgradeStoreCategoryGrp : MonoBehaviour
{
    public UpgradeType upgradeType;
}
