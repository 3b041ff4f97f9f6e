/// <summary>
/// Progress of a download, from 0 to 1.
/// </summary>
public delegate void WWWMultiRequestProgress(float progress);
