/*
 * Decides whether a tutorial line is skipped for a user, using a skip list fetched from the server
 * when the Boot scene starts. A successful reply fills m_SkipLists with user ids per tutorial name
 * and sets both flags. A failed request sets only the loaded flag, and IsTutorialSkip keeps
 * returning false.
 */
using System.Collections;
using System.Collections.Generic;
using Constants;

public class TutorialSkipController : EL_Singleton<TutorialSkipController>
{
	/// <summary>
	/// A user id that, when present in a tutorial's list, makes that tutorial skipped for every
	/// user.
	/// </summary>
	private const int ALL_USER_SKIP = -99999;

	public bool m_HasServerParamLoaded = false;
	public bool m_IsServerRequestSuccess = false;

	public Dictionary<string, HashSet<int>> m_SkipLists = new Dictionary<string, HashSet<int>>();

	public static TutorialSkipController I
	{
		get
		{
			return TutorialSkipController.GetInstance();
		}
	}

	protected override void Initialize()
	{
	}

	void Start()
	{
		if(UnityEngine.Application.loadedLevelName.Equals("Boot")) {
			StartCoroutine(StartLoadTutorialRepairer());
		}
	}

	public bool IsTutorialSkip(string tutorialLineName, int userId)
	{
		if(m_HasServerParamLoaded && m_IsServerRequestSuccess){
			if(m_SkipLists.ContainsKey(tutorialLineName) && 0 < m_SkipLists[tutorialLineName].Count) {
				// For example, a list {−99999} skips the tutorial for any userId, while {12, 40}
				// skips it only for users 12 and 40.
				if(m_SkipLists[tutorialLineName].Contains(TutorialSkipController.ALL_USER_SKIP) || m_SkipLists[tutorialLineName].Contains(userId)) {
					return true;
				}
			}
		}

		return false;
	}

	IEnumerator StartLoadTutorialRepairer()
	{
		// Yields one frame, so the request is sent after Start has returned.
		yield return null;

		WebRequest.sInstance.GetTutorialSkipNote(
			(TutorialSkipNoteRecvModel result) => {
			result.elements.ForEach(element => {
				HashSet<int> tmp = new HashSet<int> ();
				element.userIds.ForEach(
					userId => {
						tmp.Add(userId);
					}
				);

				// Dictionary.Add throws on a repeated tutorialName, and the flags below would then
				// not be set.
				m_SkipLists.Add(element.tutorialName, tmp);
			});

			m_HasServerParamLoaded = true;
			m_IsServerRequestSuccess = true;
		},
			() => {
			m_HasServerParamLoaded = true;
			m_IsServerRequestSuccess = false;
		}
		);
	}
}
