using UnityEngine;

namespace TamaExtra.Tools
{
	/// <summary>
	/// The mine truck of the explorer cave. CharacterState_Explorer moves it (localPosition) from
	/// startPoint through middlePoint to targetPoint and back, with the worker riding at charaOffset.
	/// </summary>
	public class ExplorerTruck : MonoBehaviour
	{
		public Vector3 startPoint;
		public Vector3 middlePoint;
		public Vector3 targetPoint;
		/// <summary>
		/// Seconds of one way of the ride.
		/// </summary>
		public float truckSpeed;
		/// <summary>
		/// Seconds of one round in the cave.
		/// </summary>
		public float roundTime;
		public Vector3 charaOffset;
		/// <summary>
		/// Degrees the riding worker tilts at most.
		/// </summary>
		public float charaMaxRotate;
		public float charaRotateCoefficient;

		/// <summary>
		/// Puts the worker on the truck at position.
		/// </summary>
		public void Setup(Character chara, Vector3 position)
		{
			throw new System.NotImplementedException();
		}

		public void ResetParam()
		{
			throw new System.NotImplementedException();
		}

		public void SetActiveSandbag(bool active)
		{
			throw new System.NotImplementedException();
		}

		public void PlayIntoCaveAnimation()
		{
			throw new System.NotImplementedException();
		}

		public void PlayOutOfCaveAnimation()
		{
			throw new System.NotImplementedException();
		}

		public void PlayThrowSandbagAnimation()
		{
			throw new System.NotImplementedException();
		}
	}
}
