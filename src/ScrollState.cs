using System;

namespace UI
{
	/// <summary>
	/// The directions a panel's content scrolls in. PanelManager tests each direction as a bit.
	/// </summary>
	[Flags]
	public enum ScrollState
	{
		NONE = 0,
		WIDTH = 1,
		HEIGHT = 2,
	}
}
