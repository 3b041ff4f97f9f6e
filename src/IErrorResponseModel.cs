/// <summary>
/// Exposes an error response's code, number, message, and its error and harmless flags.
/// </summary>
public interface IErrorResponseModel {
	ErrorCode GetErrorCode();
	string GetErrorNumber();
	string GetErrorMessage();
	bool IsError();
	bool IsErrorHarmless();
}
