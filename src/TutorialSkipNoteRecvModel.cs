using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// Tutorials to skip, each for a list of user ids.
	/// </summary>
	[System.Serializable]
	public class TutorialSkipNoteRecvModel : ErrorResponseModel
	{
		public List<TutorialSkipNoteRecvModel.Element> elements;

		/// <summary>
		/// A tutorial and the user ids that skip it.
		/// </summary>
		[System.Serializable]
		public class Element
		{
			public string tutorialName;
			public List<int> userIds;
		}
	}
}
