/// <summary>
/// Called with the parsed answer of a server request.
/// </summary>
public delegate void APISuccess<T>(T result);
