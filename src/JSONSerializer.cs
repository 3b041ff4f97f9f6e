namespace Nyanko
{
	/// <summary>
	/// JSON text of the game's models and back.
	/// </summary>
	public class JSONSerializer
	{
		public static string Serialize<T>(T value)
		{
			throw new System.NotImplementedException();
		}

		public static T Deserialize<T>(string json)
		{
			throw new System.NotImplementedException();
		}
	}
}
