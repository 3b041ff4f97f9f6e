namespace ValraLix
{
	/// <summary>
	/// Login bonus of the day.
	/// </summary>
	[System.Serializable]
	public class LoginBonusModel : ErrorResponseModel
	{
		/// <summary>
		/// True on the first request of a day (or when the debug flag asks for it).
		/// </summary>
		public bool isNew;
		/// <summary>
		/// Days in a row with a login, from 1.
		/// </summary>
		public int day;
		/// <summary>
		/// The bonus put in the present box: type as in the present list and the count.
		/// </summary>
		public int type;
		public int count;
	}
}
