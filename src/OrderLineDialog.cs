/*
 * Shows the shop's order line as a horizontal row of entries, one per visiting or waiting
 * customer, rebuilt from the ShopLineManager each time the dialog starts to open.
 * SetOrderLineDialog places the Funassyi, Gachapin and Mukku entries and a pool of cat entries at
 * 380-unit steps along the scroll object, then sets the scroll limit from the total entry count.
 * Cat entries are cloned from a prefab on demand and reused on later openings. Child particle
 * emitters are cached in Awake, switched on in StartOpen and switched off in FinishClose.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderLineDialog : DialogBase
{
	/// <summary>
	/// Equals the literal 17 used as the loop bound in SetOrderLineDialog, which caps how many cat
	/// entries the pool can hold.
	/// </summary>
	private const int MAX_ORDER_LINE_MENU_CAT_COUNT = 17;

	/// <summary>
	/// Equals the literal 3 subtracted from the total entry count before the scroll limit is set.
	/// </summary>
	private const int ORDER_MENU_IN = 3;

	/// <summary>
	/// Equals the literal 380f spacing between neighbouring entries on the scroll object.
	/// </summary>
	private const float CHILD_POSITION = 380f;

	[SerializeField]
	private OrderLineMenuCat m_OrderLineMenuCatPrefab;

	private ParticleEmitter[] m_ParticleEmitters;

	/// <summary>
	/// Pool of cat entries indexed by line position; SetOrderLineDialog grows it but never removes
	/// entries, and surplus entries are only deactivated.
	/// </summary>
	public List<OrderLineMenuCat> m_NormalOrder;

	public OrderLineMenuFunassyi m_FunaOrder;

	public OrderLineMenuGachapin m_GachapinOrder;

	public OrderLineMenuMukku m_MukkuOrder;

	private void Awake()
	{
		// Cached once, so SwitchEmmitter toggles only the emitters that exist as children at this
		// point.
		this.m_ParticleEmitters = base.transform.GetComponentsInChildren<ParticleEmitter>();
	}

	public void TextureRelease()
	{
		this._UnloadTexture();
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string name = iButton.name;
		switch (name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		}
	}

	protected override void StartOpen()
	{
		Debug.Log("StartOpen SwitchEmmitter");
		// Rebuilds every entry from the shared line manager before the dialog appears, so each
		// opening shows the current queue.
		this.SetOrderLineDialog(ShopLineManager.sInstance);
		// Returns the scroll content to its start so the first entry is in view.
		this.m_ScrollObj.transform.localPosition = new Vector3(0f, 0f, -1f);
		this.SwitchEmmitter(true);
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		this.CheckTouch();
		this.UpdateReverb();
		this.OverLimitCheck();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		// If the order dialog is still active with a cat selected (a non-empty name), it becomes
		// the forefront panel again once this dialog closes.
		ShopOrderDialog dialog = UIController.GetDialog<ShopOrderDialog>("DialogShopOrder");
		if (dialog.gameObject.activeSelf)
		{
			if (!(dialog.m_SelectCatName == string.Empty))
			{
				Singleton<DialogManager>.I.ForefrontPanel = dialog;
			}
		}
		this.SwitchEmmitter(false);
		base.gameObject.SetActive(false);
	}

	private void SwitchEmmitter(bool visible)
	{
		foreach (ParticleEmitter particleEmitter in this.m_ParticleEmitters)
		{
			particleEmitter.emit = visible;
		}
	}

	public void SetOrderLineDialog(ShopLineManager lineMng)
	{
		// In a friend's island nothing is rebuilt, so the entries keep whatever state they had.
		if (FriendIslandController.In())
		{
			return;
		}
		bool funassyiEvent = EventController.IsFunassyiOrderEventEnable();
		bool pkidsEvent = EventController.IsPKidsOrderEventEnable();
		int visitCatCount = lineMng.m_VisitCats.Count;
		int waitCatCount = lineMng.m_CatWaitTimeList.Count;
		// Event counts stay zero when their event is off, so disabled characters take no slots in
		// the position and scroll-limit sums below.
		int visitFunaCount = (!funassyiEvent) ? 0 : lineMng.m_VisitFunas.Count;
		int waitFunaCount = (!funassyiEvent) ? 0 : lineMng.m_FunaWaitTimeList.Count;
		int visitGachapinCount = 0;
		int waitGachapinCount = 0;
		int visitMukkuCount = 0;
		int waitMukkuCount = 0;
		if (pkidsEvent)
		{
			// A Gachapin already visiting is counted even when it can no longer appear; the same
			// test is repeated at the layout step so counts and visibility agree.
			if (GachapinSettings.I.CanAppearEventCharacter() || lineMng.m_VisitGachapins.Count == 1)
			{
				visitGachapinCount = lineMng.m_VisitGachapins.Count;
				waitGachapinCount = lineMng.m_WaitGachapins.Count;
			}
		}
		if (pkidsEvent)
		{
			if (MukkuSettings.I.CanAppearEventCharacter() || lineMng.m_VisitMukkus.Count == 1)
			{
				visitMukkuCount = lineMng.m_VisitMukkus.Count;
				waitMukkuCount = lineMng.m_WaitMukkus.Count;
			}
		}
		if (funassyiEvent)
		{
			this.m_FunaOrder.gameObject.SetActive(true);
			this.m_FunaOrder.transform.localScale = Vector3.one;
			if (lineMng.m_VisitFunas.Count == 1)
			{
				this.m_FunaOrder.transform.localPosition = Vector3.zero;
				OrderShopCharaManager funa = lineMng.m_VisitFunas[0].GetComponent<OrderShopCharaManager>();
				if (funa.m_CharaState == OrderShopCharaManager.State.WAITSHOP)
				{
					this.m_FunaOrder.SetOrderLineMenu(funa);
				}
				else
				{
					this.m_FunaOrder.SetOrderLineMove();
				}
			}
			else if (lineMng.m_FunaWaitTimeList.Count > 0)
			{
				// A queued but not visiting Funassyi sits right after the visiting cats, and only
				// its first wait entry is shown.
				this.m_FunaOrder.transform.localPosition = new Vector3(visitCatCount * 380f, 0f, 0f);
				this.m_FunaOrder.SetOrderLineWait(0, lineMng.m_FunaWaitTimeList[0].Key, lineMng.m_FunaWaitTimeList[0].Value, FunassyiSettings.I.GetEnableSkipCount());
			}
			else
			{
				this.m_FunaOrder.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_FunaOrder.gameObject.SetActive(false);
		}
		if (pkidsEvent)
		{
			if (GachapinSettings.I.CanAppearEventCharacter() || lineMng.m_VisitGachapins.Count == 1)
			{
				this.m_GachapinOrder.gameObject.SetActive(true);
				this.m_GachapinOrder.transform.localScale = Vector3.one;
				if (lineMng.m_VisitGachapins.Count == 1)
				{
					this.m_GachapinOrder.transform.localPosition = Vector3.zero;
					OrderShopCharaManager gachapin = lineMng.m_VisitGachapins[0].GetComponent<OrderShopCharaManager>();
					if (gachapin.m_CharaState == OrderShopCharaManager.State.WAITSHOP)
					{
						this.m_GachapinOrder.SetOrderLineMenu(gachapin);
					}
					else
					{
						this.m_GachapinOrder.SetOrderLineMove();
					}
				}
				else
				{
					// With Mukku visiting, a waiting Gachapin shifts one slot further; for example
					// with 2 visiting cats it lands at 3 × 380 = 1140 instead of 760.
					if (lineMng.m_VisitMukkus.Count == 1)
					{
						this.m_GachapinOrder.transform.localPosition = new Vector3((visitCatCount + 1) * 380f, 0f, 0f);
					}
					else
					{
						this.m_GachapinOrder.transform.localPosition = new Vector3(visitCatCount * 380f, 0f, 0f);
					}
					if (lineMng.m_GachapinsWaitTimeList.Count > 0)
					{
						this.m_GachapinOrder.SetOrderLineWait(0, lineMng.m_GachapinsWaitTimeList[0].Key, lineMng.m_GachapinsWaitTimeList[0].Value, GachapinSettings.I.GetEnableSkipCount());
					}
					else
					{
						this.m_GachapinOrder.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				this.m_GachapinOrder.gameObject.SetActive(false);
			}
			if (MukkuSettings.I.CanAppearEventCharacter() || lineMng.m_VisitMukkus.Count == 1)
			{
				this.m_MukkuOrder.gameObject.SetActive(true);
				this.m_MukkuOrder.transform.localScale = Vector3.one;
				if (lineMng.m_VisitMukkus.Count == 1)
				{
					// When both characters visit, Gachapin takes slot 0 and Mukku slot 1 at 380.
					if (lineMng.m_VisitGachapins.Count == 1)
					{
						this.m_MukkuOrder.transform.localPosition = new Vector3(380f, 0f, 0f);
					}
					else
					{
						this.m_MukkuOrder.transform.localPosition = Vector3.zero;
					}
					OrderShopCharaManager mukku = lineMng.m_VisitMukkus[0].GetComponent<OrderShopCharaManager>();
					if (mukku.m_CharaState == OrderShopCharaManager.State.WAITSHOP)
					{
						this.m_MukkuOrder.SetOrderLineMenu(mukku);
					}
					else
					{
						this.m_MukkuOrder.SetOrderLineMove();
					}
				}
				else if (lineMng.m_MukkusWaitTimeList.Count > 0)
				{
					this.m_MukkuOrder.transform.localPosition = new Vector3((visitCatCount + 1) * 380f, 0f, 0f);
					this.m_MukkuOrder.SetOrderLineWait(0, lineMng.m_MukkusWaitTimeList[0].Key, lineMng.m_MukkusWaitTimeList[0].Value, MukkuSettings.I.GetEnableSkipCount());
				}
				else
				{
					this.m_MukkuOrder.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_MukkuOrder.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_GachapinOrder.gameObject.SetActive(false);
			this.m_MukkuOrder.gameObject.SetActive(false);
		}
		// Each pass adds a pooled entry if the pool is shorter than i + 1, so the pool only grows
		// up to the needed size.
		for (int i = 0; i < 17; i++)
		{
			if (this.m_NormalOrder.Count < i + 1)
			{
				this.m_NormalOrder.Add(this.InstantiateOrderLineMenuCat());
			}
			if (i < waitCatCount + visitCatCount)
			{
				this.m_NormalOrder[i].gameObject.SetActive(true);
				this.m_NormalOrder[i].transform.localScale = Vector3.one;
				if (i < visitCatCount)
				{
					// Visiting cats follow the visiting event characters; with one Funassyi and
					// one Mukku visiting, cat 0 sits at (0 + 1 + 0 + 1) × 380 = 760.
					this.m_NormalOrder[i].transform.localPosition = new Vector3((i + visitFunaCount + visitGachapinCount + visitMukkuCount) * 380f, 0f, 0f);
					OrderShopCharaManager cat = lineMng.m_VisitCats[i].GetComponent<OrderShopCharaManager>();
					if (cat.m_CharaState == OrderShopCharaManager.State.WAITSHOP)
					{
						this.m_NormalOrder[i].SetOrderLineMenu(cat);
					}
					else
					{
						this.m_NormalOrder[i].SetOrderLineMove();
					}
				}
				else
				{
					// Waiting cats follow every event entry; with 2 visiting cats and only 1
					// waiting Funassyi, cat i = 2 sits at (2 + 0 + 1) × 380 = 1140.
					this.m_NormalOrder[i].transform.localPosition = new Vector3((i + visitFunaCount + waitFunaCount + visitGachapinCount + waitGachapinCount + visitMukkuCount + waitMukkuCount) * 380f, 0f, 0f);
					// Converts the line position into an index into the wait list, so the first
					// waiting cat gets 0.
					int waitIndex = i - lineMng.m_VisitCats.Count;
					if (waitIndex <= lineMng.m_CatWaitTimeList.Count)
					{
						this.m_NormalOrder[i].SetOrderLineWait(waitIndex, lineMng.m_CatWaitTimeList[waitIndex], 300L);
					}
				}
			}
			else if (i < this.m_NormalOrder.Count)
			{
				this.m_NormalOrder[i].gameObject.SetActive(false);
			}
		}
		// Entries past the first three set a negative scroll limit; for example 3 visiting cats, 2
		// waiting and 1 Funassyi give 6 - 3 = 3, so SetLimit(-1140), while three or fewer entries
		// give 0.
		int hiddenSlotCount = visitCatCount + waitCatCount + visitFunaCount + waitFunaCount + visitGachapinCount + waitGachapinCount + visitMukkuCount + waitMukkuCount - 3;
		if (0 < hiddenSlotCount)
		{
			this.SetLimit(hiddenSlotCount * 380f * -1f);
		}
		else
		{
			this.SetLimit(0f);
		}
	}

	private OrderLineMenuCat InstantiateOrderLineMenuCat()
	{
		// Clones the prefab under the scroll object so the new entry moves with the scrolled row.
		GameObject gameObject = UnityEngine.Object.Instantiate(this.m_OrderLineMenuCatPrefab.gameObject) as GameObject;
		Transform transform = gameObject.transform;
		transform.parent = this.m_ScrollObj.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		// Removes Unity's "(Clone)" suffix so the instance keeps the prefab's name.
		transform.name = transform.name.Replace("(Clone)", string.Empty);
		return transform.GetComponent<OrderLineMenuCat>();
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
