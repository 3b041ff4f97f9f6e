/// <summary>
/// Called by ButtonManager when it is pressed and names no method to invoke.
/// </summary>
public delegate void OnButtonPressedDelegate(ButtonManager button);
