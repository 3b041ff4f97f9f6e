using System.Collections.Generic;

/// <summary>
/// Flower weights of one seed, from the server parameters.
/// </summary>
[System.Serializable]
public class FlowerPopRateModel
{
	public int seedId;
	public List<FlowerWeightModel> flowerWeight;
}
