using System.Collections.Generic;

/// <summary>
/// The part every answer of the game's server carries: errorCode 0 on success, else an ErrorCode
/// number, with the server's messages in error.
/// </summary>
[System.Serializable]
public class ErrorResponseModel : IErrorResponseModel
{
	public int errorCode;
	public List<string> error;

	public ErrorCode GetErrorCode()
	{
		return (ErrorCode)errorCode;
	}

	public string GetErrorNumber()
	{
		return errorCode.ToString();
	}

	public string GetErrorMessage()
	{
		return (error == null) ? string.Empty : string.Join("\n", error.ToArray());
	}

	public bool IsError()
	{
		return errorCode != (int)ErrorCode.NON_ERROR;
	}

	public bool IsErrorHarmless()
	{
		return APIModelErrorDefinition.IsHarmlessError(GetErrorCode());
	}
}
