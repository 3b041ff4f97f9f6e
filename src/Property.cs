/// <summary>
/// Build flags and the language of the game.
/// </summary>
public class Property
{
	/// <summary>
	/// Language numbers as the code compares LanguageIndex with them: 0 is Japanese (the code's
	/// "LanguageIndex != 0" branches are the non-Japanese layouts), 1 is English.
	/// </summary>
	public static class LANGUAGES
	{
		public const int EN = 1;
	}

	public static class Language
	{
		public const int LANG_JAPANESE = 0;
	}

	public static class eLanguageIndex
	{
		public const int JAPANESE = 0;
	}

	/// <summary>
	/// Current language. English: this is the American build (Title stops a test build on the PROD and
	/// STG hosts with "AMERICAN ONLY"), so the Japanese layouts (0) are not the default.
	/// </summary>
	public static int LanguageIndex = LANGUAGES.EN;

	/// <summary>
	/// False in test builds: extra logs and the version display.
	/// </summary>
	public static bool release = true;

	/// <summary>
	/// True in builds with the debug menu (and its time offset).
	/// </summary>
	public static bool debugMenu = false;

	/// <summary>
	/// Asks the server for the daily bonus as a debug request.
	/// </summary>
	public static bool debugDaylyBonus = false;

	public static bool IsJP()
	{
		return LanguageIndex == eLanguageIndex.JAPANESE;
	}
}
