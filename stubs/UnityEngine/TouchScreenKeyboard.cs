// Stand-in for Unity's TouchScreenKeyboard (and its type): Open gives a keyboard whose text and done the host sets.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		/// The keyboard opened last: the host types into it (text) and closes it (done).
		public static TouchScreenKeyboard last;

		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			last = new TouchScreenKeyboard { text = text ?? "" };
			return last;
		}

		/// Host: the player types text and presses Done on the keyboard opened last.
		public static void Answer(string text)
		{
			if (last == null) return;
			last.text = text;
			last.done = true;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7
	}
}
