/*
 * Names dialog kinds for skipping time, in a single form too.
 */
using UnityEngine;

public enum DialogType
{
	skiptime,
	skiptime_single,
}
