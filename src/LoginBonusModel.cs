namespace ValraLix
{
	/// <summary>
	/// Login bonus of the day.
	/// </summary>
	[System.Serializable]
	public class LoginBonusModel
	{
	}
}
