/// <summary>
/// Called when a download moves on to its request at index.
/// </summary>
public delegate void WWWRequestIndexChanged(int index);
