using UnityEngine;

namespace CPInfo
{
	/// <summary>
	/// Plays the animation of one option part (ear, tail, flower...) of a cat on an order line,
	/// in step with the cat's body.
	/// </summary>
	public class CatOptionAnimationManager : MonoBehaviour
	{
		/// <summary>
		/// Starts the part's own animation again from its beginning (the body has just restarted).
		/// </summary>
		public void SetAnimation()
		{
			var spriteAnimation = GetComponent<exSpriteAnimation>();
			if (spriteAnimation != null)
			{
				spriteAnimation.Stop();
				spriteAnimation.PlayDefault();
			}
			var animation = GetComponent<Animation>();
			if (animation != null && animation.clip != null)
			{
				animation.Stop();
				animation.Play(animation.clip.name);
			}
		}
	}
}
