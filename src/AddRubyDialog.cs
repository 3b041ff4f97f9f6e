using UnityEngine;

/// <summary>
/// The ruby store ("DialogAddRuby"), opened after the charge protection dialog: the ruby packs of
/// the phone's store (buttons "Pack_0".. with their texts in m_PackTexts) and the ruby balance.
/// A pack is bought through the phone's store after the purchase password (security on) and the
/// spending limit (stopper on); the rubies are credited by the server, never here.
/// </summary>
public class AddRubyDialog : DialogBase
{
	public TextMeshHelper m_RubyText;
	public TextMeshHelper[] m_PackTexts;
	/// <summary>
	/// The most one charge may cost while the stopper is on.
	/// </summary>
	public int m_ChargeLimit = 5000;

	/// <summary>
	/// Set from a pack tap until the store has answered: further taps are ignored.
	/// </summary>
	bool m_Purchasing;

	public override bool IsMoneyEnable()
	{
		return true;
	}

	protected override void StartOpen()
	{
		m_Purchasing = false;
		if (m_RubyText != null) m_RubyText.SetText(PlayerController.GetRuby().ToString());
		for (int i = 0; m_PackTexts != null && i < m_PackTexts.Length; i++)
		{
			bool sold = i < PurchaseService.Products.Length;
			m_PackTexts[i].transform.parent.gameObject.SetActive(sold);
			if (sold)
			{
				PurchaseService.Product product = PurchaseService.Products[i];
				m_PackTexts[i].SetText(string.Format(GameString.GetString("RUBYSHOP_PACK"), product.Ruby, product.Price));
			}
		}
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string name = iButton.name;
		if (name == "CloseButton")
		{
			UIController.CloseDialog(base.name);
			return;
		}
		int index;
		if (!name.StartsWith("Pack_") || !int.TryParse(name.Substring(5), out index) || index < 0 || index >= PurchaseService.Products.Length)
		{
			return;
		}
		if (m_Purchasing)
		{
			return;
		}
		PurchaseService.Product product = PurchaseService.Products[index];
		Native.TrackPageView("/RubyShop/" + product.Id);
		if (PrefsAccessor.GetUseStopper() && product.Price > m_ChargeLimit)
		{
			UIController.OpenHardProtectionDialog(GameString.GetString("HARD_PROTECTION_TEXT"), m_ChargeLimit);
			return;
		}
		if (PrefsAccessor.GetUseSecurity())
		{
			UIController.OpenPasswordDialog(() => Purchase(product));
			return;
		}
		Purchase(product);
	}

	void Purchase(PurchaseService.Product product)
	{
		m_Purchasing = true;
		PurchaseService.Purchase(product.Id, result =>
		{
			m_Purchasing = false;
			if (result == PurchaseService.Result.PAID)
			{
				// The server credits a paid pack; the balance is read back from it.
				WebRequest.sInstance.GetUserData(() =>
				{
					if (m_RubyText != null) m_RubyText.SetText(PlayerController.GetRuby().ToString());
				}, null, false);
				return;
			}
			UIController.OpenOkDialogStartCoroutine(string.Empty, GameString.GetString("RUBYSHOP_NOT_PAID"), null);
		});
	}
}
