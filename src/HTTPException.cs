/*
 * Declares the server hosts a request can target and the logic error codes, both plain enums whose
 * values count up from zero.
 */
using UnityEngine;


#region HTTPError.

public enum HTTP_HOST
{
	UNIT,
	TEST,				// test server
	STG,				// staging server
	PROD,				// product server
	STG_US,
	PROD_US,
	PROD_RC,			// product server
	PROD_RC2,
	STG2,
}

/// <summary>
/// Values are implicit, so inserting or reordering members changes the integer of each later one.
/// </summary>
public enum HTTPLogicError
{
	ERROR_001001,
	ERROR_002001,
	ERROR_002002,
	ERROR_003001,
	ERROR_003002,
	ERROR_003003,
	ERROR_003004,
	ERROR_003005,
	ERROR_003006,
	ERROR_003007,
	ERROR_003008,
	ERROR_004001,
	ERROR_004002,
	ERROR_004003,
	ERROR_004004,
	ERROR_004005,
	ERROR_004006,
	ERROR_004007,
	ERROR_004008,
	ERROR_004009,
	ERROR_004010,
}
#endregion
