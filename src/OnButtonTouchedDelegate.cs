/// <summary>
/// Called by ButtonManager on each touch of it.
/// </summary>
public delegate void OnButtonTouchedDelegate(ButtonManager button);
