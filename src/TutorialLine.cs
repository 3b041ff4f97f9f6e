using UnityEngine;

/// <summary>
/// A line of tutorials run one after the other; it saves the line's progress and owns the two
/// tutorial arrows (one on the UI, one on the field). The controller makes one line for each
/// tutorial it starts, on the tutorial's own object, named as the tutorial.
/// </summary>
public class TutorialLine : MonoBehaviour
{
	/// <summary>
	/// True while the tutorials are stopped.
	/// </summary>
	public static bool StopTutorial;
	/// <summary>
	/// True while the news is shown; tutorial dialogs wait for it.
	/// </summary>
	public static bool StopTutorialByNews;

	public TutorialController Controller;
	public string m_LineName;

	TutorialArrowObject m_UIArrow;
	TutorialArrowObject m_GameArrow;
	bool m_UIArrowShown;
	bool m_GameArrowShown;

	void Awake()
	{
		m_UIArrow = _CreateArrow("TutorialUIArrow");
		m_GameArrow = _CreateArrow("TutorialGameArrow");
	}

	TutorialArrowObject _CreateArrow(string name)
	{
		TutorialArrowObject arrow = new TutorialArrowObject();
		arrow.arrow = new GameObject(name);
		arrow.arrow.transform.parent = transform;
		arrow.arrow.SetActive(false);
		return arrow;
	}

	void Update()
	{
		// Arrows hide while an effect plays.
		m_UIArrow.arrow.SetActive(m_UIArrowShown && TutorialArrowObject.Show);
		m_GameArrow.arrow.SetActive(m_GameArrowShown && TutorialArrowObject.Show);
	}

	void OnDestroy()
	{
		// Arrows placed under targets go with the line.
		if (m_UIArrow != null && m_UIArrow.arrow != null) Destroy(m_UIArrow.arrow);
		if (m_GameArrow != null && m_GameArrow.arrow != null) Destroy(m_GameArrow.arrow);
	}

	/// <summary>
	/// Name of the line (the key its progress is saved under).
	/// </summary>
	public string GetLineName()
	{
		return m_LineName;
	}

	/// <summary>
	/// The tutorial is done; the line goes on with the next one (none: the line is done).
	/// </summary>
	public void CompleteTutorial(TutorialBase tutorial)
	{
		TutorialSaveManager.SetTutorialEnd(m_LineName);
		TutorialController.sRunning.Remove(tutorial);
		DeactiveUIArrow();
		DeactiveGameArrow();
	}

	public TutorialArrowObject GetUIArrow()
	{
		return m_UIArrow;
	}

	public TutorialArrowObject GetGameArrow()
	{
		return m_GameArrow;
	}

	static void _Place(GameObject arrow, Vector3 position, Quaternion rotate, Transform parent, bool local)
	{
		arrow.transform.parent = parent;
		if (local)
		{
			arrow.transform.localPosition = position;
			arrow.transform.localRotation = rotate;
		}
		else
		{
			arrow.transform.position = position;
			arrow.transform.rotation = rotate;
		}
		arrow.transform.localScale = Vector3.one;
		arrow.SetActive(TutorialArrowObject.Show);
	}

	/// <summary>
	/// Shows the UI arrow at position under parent, turned by rotate.
	/// </summary>
	public void ActiveUIArrow(Vector3 position, Quaternion rotate, Transform parent)
	{
		_Place(m_UIArrow.arrow, position, rotate, parent != null ? parent : transform, true);
		m_UIArrowShown = true;
	}

	/// <summary>
	/// Shows the UI arrow at position under parent and returns it.
	/// </summary>
	public GameObject ActiveUIArrow(Vector3 position, Transform parent)
	{
		ActiveUIArrow(position, Quaternion.identity, parent);
		return m_UIArrow.arrow;
	}

	public void DeactiveUIArrow()
	{
		m_UIArrowShown = false;
		if (m_UIArrow.arrow == null) return;
		m_UIArrow.arrow.transform.parent = transform;
		m_UIArrow.arrow.SetActive(false);
	}

	/// <summary>
	/// Shows the field arrow at position (under parent when given).
	/// </summary>
	public void ActiveGameArrow(Vector3 position, Quaternion rotate, Transform parent)
	{
		_Place(m_GameArrow.arrow, position, rotate, parent, false);
		m_GameArrowShown = true;
	}

	public void DeactiveGameArrow()
	{
		m_GameArrowShown = false;
		if (m_GameArrow.arrow == null) return;
		m_GameArrow.arrow.transform.parent = transform;
		m_GameArrow.arrow.SetActive(false);
	}

	/// <summary>
	/// Shows the field arrow over target, moved by offset.
	/// </summary>
	public void ActiveArrowOnField(Transform target, Vector3 offset)
	{
		if (target == null)
		{
			return;
		}
		_Place(m_GameArrow.arrow, target.position + offset + new Vector3(0f, 2f, 0f), Quaternion.identity, target, false);
		m_GameArrowShown = true;
	}

	/// <summary>
	/// Shows the arrow on the shop button and returns the button.
	/// </summary>
	public Transform ActiveArrowOnShopButton()
	{
		Controller.ActiveShopButton();
		GameObject icon = UIController.sInstance != null ? UIController.sInstance.m_ShopIcon : null;
		if (icon == null)
		{
			return null;
		}
		ActiveUIArrow(new Vector3(0f, 60f, -2f), Quaternion.identity, icon.transform);
		return icon.transform;
	}

	/// <summary>
	/// Shows the arrow on the item itemName of the popup and returns the item.
	/// </summary>
	public Transform ActiveArrowOnPopupItem(Tutorial.PopupType type, string itemName)
	{
		Transform item = UIController.sInstance != null ? TutorialController.FindActive(UIController.sInstance.transform, itemName) : null;
		if (item != null)
		{
			ActiveUIArrow(new Vector3(0f, 60f, -2f), Quaternion.identity, item);
		}
		return item;
	}

	public void ActiveArrowOnFacilityPopupCookButton()
	{
		Transform button = UIController.sInstance != null ? TutorialController.FindActive(UIController.sInstance.transform, "CookButton") : null;
		if (button != null)
		{
			ActiveUIArrow(new Vector3(0f, 60f, -2f), Quaternion.identity, button);
		}
	}

	public void ActiveArrowOnAssistButtonDecide()
	{
		AssistButtons assist = AssistButtons.sInstance;
		if (assist != null && assist.m_DecideButton != null)
		{
			ActiveUIArrow(new Vector3(0f, 60f, -2f), Quaternion.identity, assist.m_DecideButton.transform);
		}
	}
}
