using System;

/// <summary>
/// Body parts an accessory covers. Bit flags: WearAccessoryInfo.Part ORs the parts together and
/// AccessoryPartUtil tests them with &amp;.
/// </summary>
[Flags]
public enum AccessoryPart
{
	NONE = 0,
	HEAD = 1,
	EYE = 2,
	MOUTH = 4,
	BODYUP = 8,
	BODYDOWN = 16,
}
