// Stand-in for Unity's AudioSource and AudioClip: what plays is kept as state over game time; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip() { }
		/// For views and the host.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		float m_Start = -1f;   // game time Play was called; < 0 when stopped

		/// True from Play until Stop, or until the clip's length has passed when it does not loop.
		public bool isPlaying
		{
			get { return m_Start >= 0f && clip != null && (loop || Time.time - m_Start < clip.length); }
		}
		public void Play() { m_Start = Time.time; }
		public void Stop() { m_Start = -1f; }
		/// A one-shot sound over what plays; it does not change clip or isPlaying.
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
