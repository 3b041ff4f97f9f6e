using System.Collections.Generic;

namespace DynamicAtlas
{
	/// <summary>
	/// The queue of waiting loads, served in the order of their priority.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Load priority, from the least to the most urgent. MAX is the highest valid value.
		/// </summary>
		public enum PRIORITY
		{
			LOW,			// preloading, not on screen yet
			STANDARD,		// ordinary loads, e.g. the texture download
			HIGH,			// icons about to be shown
			VISIBLE,		// on screen now
			CURRENT,		// the item the player is looking at
			HIGHEST,		// a load the screen is waiting for
			IMMEDIATELY,	// loaded at once, ahead of the queue
			MAX = IMMEDIATELY,
		}

		private readonly List<LoadCommand> m_Queue = new List<LoadCommand>();

		public int Count
		{
			get { return m_Queue.Count; }
		}

		public void Add(LoadCommand command)
		{
			m_Queue.Add(command);
		}

		/// <summary>
		/// Takes the most urgent command off the queue (of equal ones, the first queued); null when empty.
		/// </summary>
		public LoadCommand Next()
		{
			int best = -1;
			for (int i = 0; i < m_Queue.Count; i++)
			{
				if (best < 0 || m_Queue[i].priority > m_Queue[best].priority)
				{
					best = i;
				}
			}
			if (best < 0)
			{
				return null;
			}
			LoadCommand command = m_Queue[best];
			m_Queue.RemoveAt(best);
			return command;
		}

		/// <summary>
		/// Changes the priority of the waiting command for path; false when none waits.
		/// </summary>
		public bool SetPriority(string path, PRIORITY priority)
		{
			LoadCommand command = m_Queue.Find(c => c.Path == path);
			if (command == null)
			{
				return false;
			}
			command.priority = priority;
			return true;
		}

		/// <summary>
		/// Takes the waiting command for path off the queue; null when none waits.
		/// </summary>
		public LoadCommand Take(string path)
		{
			LoadCommand command = m_Queue.Find(c => c.Path == path);
			if (command != null)
			{
				m_Queue.Remove(command);
			}
			return command;
		}
	}
}
