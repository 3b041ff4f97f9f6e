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
		public float truckSpeed = 2f;
		/// <summary>
		/// Seconds of one round in the cave.
		/// </summary>
		public float roundTime = 5f;
		public Vector3 charaOffset;
		/// <summary>
		/// Degrees the riding worker tilts at most.
		/// </summary>
		public float charaMaxRotate;
		public float charaRotateCoefficient = 1f;
		/// <summary>
		/// The sandbag the truck carries out of the cave.
		/// </summary>
		public GameObject m_Sandbag;

		Character m_Chara;

		/// <summary>
		/// Puts the worker on the truck at position.
		/// </summary>
		public void Setup(Character chara, Vector3 position)
		{
			m_Chara = chara;
			if (m_Chara != null)
			{
				m_Chara.transform.position = position;
			}
		}

		/// <summary>
		/// The truck back at its start, empty.
		/// </summary>
		public void ResetParam()
		{
			transform.localPosition = startPoint;
			SetActiveSandbag(false);
		}

		public void SetActiveSandbag(bool active)
		{
			if (m_Sandbag != null)
			{
				m_Sandbag.SetActive(active);
			}
		}

		public void PlayIntoCaveAnimation()
		{
			Play("IntoCave");
		}

		public void PlayOutOfCaveAnimation()
		{
			Play("OutOfCave");
		}

		public void PlayThrowSandbagAnimation()
		{
			Play("ThrowSandbag");
			SetActiveSandbag(false);
		}

		void Play(string clip)
		{
			Animation anime = GetComponent<Animation>();
			if (anime != null && anime[clip] != null)
			{
				anime.Play(clip);
			}
		}
	}
}
