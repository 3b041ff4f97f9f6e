using System.Collections.Generic;

/// <summary>
/// Mineral weights of one tool, from the server parameters.
/// </summary>
[System.Serializable]
public class MineralPopRateModel
{
	public int toolId;
	public List<MineralWeightModel> mineralWeight;
}
