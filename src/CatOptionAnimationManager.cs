using UnityEngine;

namespace CPInfo
{
	/// <summary>
	/// Plays the animation of one option part (ear, tail, flower...) of a cat on an order line,
	/// in step with the cat's body.
	/// </summary>
	public class CatOptionAnimationManager : MonoBehaviour
	{
		public void SetAnimation()
		{
			throw new System.NotImplementedException();
		}
	}
}
