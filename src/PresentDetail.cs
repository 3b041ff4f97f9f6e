using UnityEngine;

/// <summary>
/// A row of the present box; holds the present it stands for.
/// </summary>
public class PresentDetail : MonoBehaviour
{
	public PresentDetailModel m_PresentDetail;
}
