using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHudDisplay : MonoBehaviour
{
	#region privates and serialized
	[SerializeField] private UpgradeHudElement[] hudElements;
	[SerializeField] private RectTransform hudElementsParent;
	[SerializeField] private UpgradeObserver observer;
	#endregion

	void OnEnable()
	{
		observer.OnUpgradesUpdated += RefreshHud;
		observer.OnUpgradeLoadChanged += OnRefreshLoad;
	}

	private void OnDisable()
	{
		observer.OnUpgradesUpdated -= RefreshHud;
		observer.OnUpgradeLoadChanged -= OnRefreshLoad;
	}

	void OnValidate()
	{
		if (hudElements == null || hudElements.Length == 0)
		{
			hudElements = GetComponentsInChildren<UpgradeHudElement>();
		}
	}

	void Awake()
	{
		foreach (UpgradeHudElement element in hudElements)
		{
			element.SetActive(false);
		}
	}

	/// <summary>
	/// Fills HUD elements in list order and hides the rest; there must be at least as many elements
	/// as active upgrades or indexing throws.
	/// </summary>
	private void RefreshHud(List<UpgradeData> activeUpgrades)
	{
		int i = 0;
		foreach (var item in activeUpgrades)
		{
			hudElements[i].SetActive(true);
			hudElements[i].Init(item);
			i++;
		}

		for (int h = i; h < hudElements.Length; h++)
		{
			hudElements[h].SetActive(false);
		}
	}

	/// <summary>
	/// Updates every element showing this upgrade; an upgrade not on the HUD is ignored.
	/// </summary>
	private void OnRefreshLoad(UpgradeData upgrade, int load, int initActionAmmount)
	{
		Debug.Log(load.ToString() + " " + upgrade);
		for (int i = 0; i < hudElements.Length; i++)
		{
			if (hudElements[i].Data == upgrade)
			{
				hudElements[i].SetLoading(load, initActionAmmount);
			}
		}
	}
}
