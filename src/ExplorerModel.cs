using System.Collections.Generic;

/// <summary>
/// Save form of the explorer cave.
/// </summary>
[System.Serializable]
public class ExplorerModel
{
	/// <summary>
	/// Repair state of the broken cave.
	/// </summary>
	[System.Serializable]
	public class BrokenInfo
	{
		public string extendStartTime;
		public bool hasExtended;
	}

	/// <summary>
	/// The running or finished exploration.
	/// </summary>
	[System.Serializable]
	public class ExploringInfo
	{
		public string item;
		public string time;
		public List<string> deliverables = new List<string>();
		public bool isExploring;
	}
}
