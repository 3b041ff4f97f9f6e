/// <summary>
/// Kinds of the events the tutorials wait for, and the speakers of their speeches.
/// </summary>
public class Tutorial
{
	/// <summary>
	/// A building whose construction a tutorial waits for.
	/// </summary>
	public enum BuildingType
	{
		NONE,
		FACILITY,
	}

	/// <summary>
	/// A button of the facility menu.
	/// </summary>
	public enum ButtonType
	{
		NONE,
		FACILITY_COOK,
		FACILITY_RETURN,
		FACILITY_CLOSE,
	}

	/// <summary>
	/// A popup opened by a tap on the field.
	/// </summary>
	public enum PopupType
	{
		NONE,
		HARVEST,
		ANIMAL,
		TREE,
		AX,
		PICKAXE,
		FACILITY,
	}

	/// <summary>
	/// Who speaks a tutorial speech.
	/// </summary>
	public enum SpeechCatType
	{
		CAT,
		NOBG_CAT,
		AKINDO,
		VISITOR_CAT,
		SAILOR_CAT,
		SAILOR_CAT_NO_IMG,
		FUNASSYI,
		TAILOR,
		GACHAPIN,
		MUKKU,
	}
}
