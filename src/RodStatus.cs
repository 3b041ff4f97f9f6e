using UnityEngine;

/// <summary>
/// A rod's status in the shop and the new-rod dialog: the fishing level it needs and its uses
/// (children "Level" and "Count", each a TextMeshHelper, when present).
/// </summary>
public class RodStatus : MonoBehaviour
{
	public void Init(FishingRodParam.Param rodParam)
	{
		if (rodParam == null) return;
		_SetText("Level", "Lv." + rodParam.UnlockFishingLevel);
		_SetText("Count", string.Format(GameString.GetString("FISHINGROD_COUNTER"), rodParam.MaxCount));
	}

	void _SetText(string child, string text)
	{
		Transform t = transform.Find(child);
		TextMeshHelper helper = t != null ? t.GetComponent<TextMeshHelper>() : null;
		if (helper != null) helper.SetText(text);
	}
}
