/*
 * Shop popup listing one car entry per level and one item entry per active item in BuyCarManager.
 * The entries are built in Awake. Each later enable re-syncs every entry's state and re-sorts the
 * item entries so their on-screen order follows GetSortValue. Opening and closing use the same
 * fade-and-scale tweens and Closing guard as the other popups.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : BasePanel
{
	public Button closeBtn;
	public Transform panelRoot;

	private CanvasGroup CG;
	private bool Closing = false;

	public GameObject shopCarItem;
	public Transform shopCarItemRoot;

	public List<ShopCarItem> shopCarItems;

	public GameObject shopItemItem;
	public Transform shopItemRoot;

	public List<ShopItemItem> shopItemItems;

	void Awake()
	{
		closeBtn.onClick.AddListener(CloseBtnClick);

		CreateShopCarItem();
		CreateShopItemItems();
	}

	void CloseBtnClick()
	{
		SoundControl.Instance.PlaySoundUI("umenucl01");
		OnExit();
	}

	private void OnEnable()
	{
		// Awake runs before the first OnEnable, so the list normally exists by then and this
		// branch only refreshes.
		if (shopItemItems == null)
		{
			CreateShopItemItems();
		}
		else
		{
			RefreshItemState();
		}
	}

	public void RefreshItemState()
	{
		foreach (var item in shopItemItems)
		{
			item.SyncItemState();
		}

		// Sorts ascending by GetSortValue, then moves each entry's transform to its list position
		// so the layout shows the new order. List.Sort is not stable, so entries with equal values
		// may swap.
		shopItemItems.Sort(SortshopItemItems);
		foreach (var item in shopItemItems)
		{
			item.transform.SetSiblingIndex(shopItemItems.IndexOf(item));
		}
		foreach (var item in shopCarItems)
		{
			item.SyncItemState();
		}
	}

	private int SortshopItemItems(ShopItemItem itemA, ShopItemItem itemB)
	{
		if (itemA.GetSortValue() < itemB.GetSortValue())
		{
			return -1;
		}
		else
		if (itemA.GetSortValue() > itemB.GetSortValue())
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	public override void OnEnter()
	{
		gameObject.SetActive(true);
		panelRoot.localScale = Vector3.zero;
		CG = gameObject.GetOrAddComponent<CanvasGroup>();
		CG.DOKill();
		CG.alpha = 0;
		CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
		panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
		Closing = false;
		TJADHelp.ShowDownBanner();
	}

	public override void OnExit()
	{
		if (Closing)
		{
			return;
		}

		Closing = true;
		CG.DOKill();
		CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
		SoundControl.Instance.PlaySound("winClose");
		panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
		{
			gameObject.SetActive(false);
			Closing = false;
		});
		TJADHelp.RemoveBanner();
	}

	private void CreateShopCarItem()
	{
		for (int i = 0; i < GameData.Instance.MaxLevel; i++)
		{
			GameObject go = GameObject.Instantiate(shopCarItem);
			go.transform.SetParent(shopCarItemRoot, false);
			// Car entries are initialised with IDs 1 to MaxLevel.
			shopCarItems.Add(go.GetComponent<ShopCarItem>().Init(i + 1));
		}
	}

	private void CreateShopItemItems()
	{
		// Builds a fresh list and finishes with RefreshItemState, which also syncs the car
		// entries, so those must already exist, as the call order in Awake ensures.
		shopItemItems = new List<ShopItemItem>();
		for (int i = 0; i < BuyCarManager.Instance.activeItems.Count; i++)
		{
			GameObject go = GameObject.Instantiate(shopItemItem);
			go.transform.SetParent(shopItemRoot, false);
			shopItemItems.Add(go.GetComponent<ShopItemItem>().Init(BuyCarManager.Instance.activeItems[i]));
		}

		RefreshItemState();
	}

	public override void UpdateCoin(double coinnum)
	{
		if (gameObject.activeInHierarchy)
		{
			MyExtension.FormatNum((decimal)coinnum, 2);
		}
	}
}
