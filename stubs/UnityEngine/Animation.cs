// Stand-in for Unity's (legacy) Animation: named clips with a length, played over game time (Time.time); no curves move
// anything. The view gives the clips in `clips` (and the default one in `clip`); AddClip adds more.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;                               // the default clip (Play())
		public AnimationClip[] clips = new AnimationClip[0];     // the clips of the component, as the view lists them
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;

		List<AnimationState> m_States;                           // one per clip name, built from the fields on first use

		List<AnimationState> States
		{
			get
			{
				if (m_States != null) return m_States;
				m_States = new List<AnimationState>();
				foreach (var c in clips) if (c != null) Add(c, c.name);
				if (clip != null) Add(clip, clip.name);
				return m_States;
			}
		}
		void Add(AnimationClip c, string name)
		{
			if (m_States.Exists(s => s.name == name)) return;
			m_States.Add(new AnimationState(this, c, name));
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
		public AnimationClip GetClip(string name) { var s = this[name]; return s == null ? null : s.clip; }
		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			var list = States;
			list.RemoveAll(s => s.name == newName);
			list.Add(new AnimationState(this, clip, newName));
		}

		public bool isPlaying { get { return States.Exists(s => s.IsRunning()); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.IsRunning(); }

		/// Plays the default clip.
		public bool Play() { return clip != null && Play(clip.name); }
		/// Stops the other clips and plays this one from its time (0 unless set; a running clip is not rewound).
		public bool Play(string name)
		{
			var state = this[name];
			if (state == null) return false;
			foreach (var s in States) if (s != state) s.Stop();
			state.Start(Time.time);
			return true;
		}

		/// Plays the clip from its start once the running clips have ended (never while a looping one runs).
		public AnimationState PlayQueued(string name)
		{
			var state = this[name];
			if (state == null) return null;
			float start = Time.time;
			foreach (var s in States)
				if (s.IsRunning()) start = Mathf.Max(start, s.EndTime());
			if (start <= Time.time) { Play(name); return state; }
			state.time = 0f;
			state.Start(start);
			return state;
		}

		public void Stop() { foreach (var s in States) s.Stop(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.Stop(); }
		public void Rewind() { foreach (var s in States) s.time = 0f; }
		/// Applies the clips at their times: there are no curves, so nothing moves.
		public void Sample() { }

		/// Unity's playAutomatically: the engine calls this when the component's object becomes active.
		internal void AutoPlay() { if (playAutomatically && clip != null && enabled) Play(); }
	}
}
