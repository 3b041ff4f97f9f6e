using UnityEngine;

namespace ValraLix
{
	/// <summary>
	/// The daily login bonus dialog ("DialogLoginBonus").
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
	}
}
