/// <summary>
/// Text helpers of the UI.
/// </summary>
public class UIUtility
{
	/// <summary>
	/// A time in seconds as text. With units: the non-zero parts with the table's unit words
	/// ("1" HOUR "2" MINUTES "5" SECOND; 0 gives "0" SECOND); without: a clock "01:02:05", hours only
	/// when there are some ("02:05").
	/// </summary>
	public static string ConvertTime(int seconds, bool withUnits)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = seconds % 60;

		if (!withUnits)
		{
			return (h > 0 ? h.ToString("00") + ":" : string.Empty) + m.ToString("00") + ":" + s.ToString("00");
		}

		string text = string.Empty;
		if (h > 0)
		{
			text += h + GameString.GetString("HOUR", false);
		}
		if (m > 0)
		{
			// The minute word depends on the last digit, as ProcessingFacilityUI2 picks it.
			int lastDigit = m % 10;
			bool form1 = lastDigit == 2 || lastDigit == 5 || lastDigit == 7 || lastDigit == 9;
			text += m + GameString.GetString(form1 ? "MINUTES1" : "MINUTES2", false);
		}
		if (s > 0 || text.Length == 0)
		{
			text += s + GameString.GetString("SECOND", false);
		}
		return text.TrimEnd();
	}
}
