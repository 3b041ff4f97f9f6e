using UnityEngine;

/// <summary>
/// The event notice board on the field: shown while a flower point or explorer point event runs.
/// </summary>
public class EventBoard : MonoBehaviour
{
	/// <summary>
	/// What the board shows (hidden when no event runs).
	/// </summary>
	public GameObject m_Board;

	void Update()
	{
		if (m_Board != null)
		{
			bool show = EventController.IsFlowerPointEventBoardEnable() || EventController.IsExplorerPointEventBoardEnable();
			if (m_Board.activeSelf != show)
			{
				m_Board.SetActive(show);
			}
		}
	}
}
