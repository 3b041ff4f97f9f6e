// Stand-in for Unity's legacy ParticleEmitter: holds whether it emits; no particles.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
