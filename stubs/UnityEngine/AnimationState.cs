// Stand-in for Unity's AnimationState: a clip of an Animation with its own time and speed, running over Time.time.
namespace UnityEngine
{
	public class AnimationState
	{
		internal Animation m_Animation;
		readonly AnimationClip m_Clip;
		float m_Speed = 1f;
		float m_Time;          // the state's time at game time m_Since
		float m_Since;
		bool m_Running;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_Animation = animation; m_Clip = clip; this.name = name;
		}

		public string name;
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip == null ? 0f : m_Clip.length; } }
		public WrapMode wrapMode = WrapMode.Default;

		public float speed { get { return m_Speed; } set { Settle(); Rebase(); m_Speed = value; } }
		public float time
		{
			get { Settle(); return Raw(); }
			set { Settle(); m_Time = value; m_Since = Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		/// Whether the state runs; enabling it runs it on from its time.
		public bool enabled { get { Settle(); return m_Running; } set { if (value) Start(Time.time); else { Settle(); Rebase(); m_Running = false; } } }

		WrapMode Mode
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (m_Animation != null && m_Animation.wrapMode != WrapMode.Default) return m_Animation.wrapMode;
				return m_Clip == null ? WrapMode.Once : m_Clip.wrapMode;
			}
		}
		bool Ends { get { var m = Mode; return m != WrapMode.Loop && m != WrapMode.PingPong && m != WrapMode.ClampForever; } }

		float Raw() { return m_Running && Time.time > m_Since ? m_Time + (Time.time - m_Since) * m_Speed : m_Time; }
		void Rebase() { if (Time.time > m_Since) { m_Time = Raw(); m_Since = Time.time; } }

		/// A clip that does not loop stops at its end (at 0 going backwards) and rewinds, as Unity's Once does.
		void Settle()
		{
			if (!m_Running || !Ends) return;
			float t = Raw();
			if ((m_Speed > 0f && t >= length) || (m_Speed < 0f && t <= 0f)) { m_Running = false; m_Time = 0f; m_Since = Time.time; }
		}

		internal bool IsRunning() { Settle(); return m_Running && Time.time >= m_Since; }

		/// Game time at which it ends (infinity for a loop or a stopped speed).
		internal float EndTime()
		{
			if (!Ends || m_Speed == 0f) return float.PositiveInfinity;
			float left = m_Speed > 0f ? length - Raw() : Raw();
			return Mathf.Max(Time.time, m_Since) + left / Mathf.Abs(m_Speed);
		}

		internal void Start(float since)
		{
			Settle();
			if (m_Running && m_Since <= Time.time && since <= Time.time) return;
			m_Running = true;
			m_Since = since;
		}
		internal void Stop() { m_Running = false; m_Time = 0f; m_Since = Time.time; }
	}
}
