/// <summary>
/// Language numbers as TextMeshHelper compares Property.LanguageIndex with them; 0 is Japanese.
/// </summary>
public static class Language
{
	public const int Japanese = 0;
}
