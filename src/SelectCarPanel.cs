/*
 * Shows a horizontally scrolling row of car cards, one per level, and lets the player pick an
 * unlocked car to drive. The cards are built once in Awake at a fixed spacing of 350 units.
 * Whenever the mouse button is released, the content snaps to the nearest card, that card is
 * enlarged, and the info texts and select button are refreshed from its car data. currentCarIndex
 * is the shared state linking the snap, the info display and the select action.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectCarPanel : BasePanel
{
	private UIManager uiMng;
	private SlotManager slotMng;
	public Image PanelBg;
	public RectTransform panel;
	public Button closeBtn;
	public GameObject itemCopy;

	public RectTransform content;
	public Text carLeveTxt;
	public Text infoTxt;
	public Text conditionTxt;
	public Text currentUsedTxt;
	public Button selectBtn;

	public UIManager UIMng
	{
		get
		{
			if (uiMng == null)
			{
				uiMng = UIManager.Instance;
			}

			return uiMng;
		}
	}

	public SlotManager SlotMng
	{
		get
		{
			if (slotMng == null)
				slotMng = SlotManager.Instance;
			return slotMng;
		}
	}

	private void Awake()
	{
		Init();
		closeBtn.onClick.AddListener(CloseBtnClick);
		selectBtn.onClick.AddListener(SelectBtnClick);
	}

	public List<SelectItem> itemList = new List<SelectItem>();

	void OnEnable()
	{
		UpdateCarInfo();
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			UpdateDisplay();
		}
	}

	public override void OnEnter()
	{
		gameObject.SetActive(true);

		PanelBg.color = new Color(0.098f, 0.098f, 0.098f, 0);
		panel.localScale = Vector3.zero;

		PanelBg.DOFade(0.9f, 0.2f);
		panel.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete((() =>
		{
		}));

		UpdateDisplay();
		MrAdManager.Instance.ShowBanner();
	}

	public override void OnExit()
	{
		PanelBg.DOFade(0, 0.2f);
		panel.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete((() =>
		{
			gameObject.SetActive(false);
		}));
		MrAdManager.Instance.CloseBanner();
	}

	void Init()
	{
		itemList.Clear();
		// Car IDs run from 1 to MaxLevel, and cards whose ID is at most maxCarLevel are created
		// unlocked. Card i sits at x = 540 + (i - 1) * 350, so card 3 is at 1240.
		for (int i = 1; i < GameData.Instance.MaxLevel + 1; ++i)
		{
			SelectItem item = Object.Instantiate(itemCopy).GetComponent<SelectItem>();
			item.transform.SetParent(content, false);
			CarItem data = SlotMng.GetCarItemById(i);
			item.SetItem(Resources.Load<Sprite>(data.SpritePath), i <= GameData.Instance.maxCarLevel, new Vector2(540 + (i - 1) * 350, 0), data);
			itemList.Add(item);
			if (i == 1)
			{
				item.transform.localScale = Vector3.one * 1.5f;
			}
		}
	}

	int currentCarIndex;

	void UpdateDisplay()
	{
		if (content.anchoredPosition.x >= 0)
		{
			itemList[currentCarIndex].transform.localScale = Vector3.one;
			itemList[0].transform.localScale = Vector3.one * 1.5f;
			currentCarIndex = 0;
		}
		else
		{
			itemList[currentCarIndex].transform.localScale = Vector3.one;
			// Rounds the scroll offset to the nearest card. For example, x = -1100 gives 560 / 350
			// = 1.6, fraction 0.6, so index 2, and the content snaps to -(540 + 2 * 350) = -1240,
			// centring card 3. Offsets between -540 and 0 give negative indices, which the clamp
			// turns into 0.
			var index = -(content.anchoredPosition.x + 540) / 350;
			var floorValue = Mathf.Floor(index);
			if (index - floorValue >= 0.5f)
			{
				currentCarIndex = (int)(floorValue + 1);
			}
			else
			{
				currentCarIndex = (int)floorValue;
			}

			currentCarIndex = Mathf.Clamp(currentCarIndex, 0, 49);
			content.DOAnchorPosX(-(540 + currentCarIndex * 350), 0.2f);
			itemList[currentCarIndex].transform.localScale = Vector3.one * 1.5f;
		}

		UpdateCarInfo();
	}

	void UpdateCarInfo()
	{
		var currentCarItem = itemList[currentCarIndex].carItem;
		carLeveTxt.text = "Lv." + currentCarItem.ID;
		infoTxt.text = $"操控+{currentCarItem.desccontrol}";

		// Has three states. A locked car shows the condition text and cannot be selected. The car
		// already in use cannot be selected and shows the in-use text. Any other unlocked car can
		// be selected.
		if (currentCarItem.ID > GameData.Instance.maxCarLevel)
		{
			conditionTxt.enabled = true;
			selectBtn.interactable = false;
			currentUsedTxt.enabled = false;
		}
		else
		{
			conditionTxt.enabled = false;
			if (currentCarItem.ID == CarGameController.Instance.currentCarId)
			{
				selectBtn.interactable = false;
				currentUsedTxt.enabled = true;
			}
			else
			{
				selectBtn.interactable = true;
				conditionTxt.enabled = false;
				currentUsedTxt.enabled = false;
			}
		}
	}

	public void UnlockCar(int carId)
	{
		itemList[carId - 1].UnLockCar();
	}

	void CloseBtnClick()
	{
		OnExit();
	}

	public void SelectBtnClick()
	{
		var data = itemList[currentCarIndex].carItem;
		CarGameController.Instance.UpdataCarPreView(data, true);
		PlayerPrefs.SetInt("currentCarId", currentCarIndex);
	}
}
