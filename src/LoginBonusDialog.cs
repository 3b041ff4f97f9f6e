using UnityEngine;

namespace ValraLix
{
	/// <summary>
	/// The daily login bonus ("DialogLoginBonus"), opened when the server gives the day's bonus, which
	/// it puts in the present box. A tap anywhere closes it.
	/// </summary>
	public class LoginBonusDialog : DialogBase
	{
		/// <summary>
		/// The kind of a bonus item. AddLoginBonusDialog casts its sprite index to this.
		/// </summary>
		public enum ItemType
		{
			CATID,
		}

		public TextMeshHelper m_MainText;

		protected override void StartOpen()
		{
			m_MainText.SetTextByKeyString("LOGIN_BONUS_TEXT");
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
			if (iButton.name == "ColliderBox")
			{
				UIController.CloseDialog(name, null);
			}
		}

		public override bool IsMoneyEnable()
		{
			return false;
		}
	}
}
