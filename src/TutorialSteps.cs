using UnityEngine;

/// <summary>
/// Base of the game's tutorials: a TutorialBase2 step list (T's StateList and step methods) whose
/// steps wait for the game's own events, passed in through T's static hooks. An event reaches the
/// tutorial only while its current step waits for it; any other is ignored.
/// </summary>
public class TutorialSteps<T> : TutorialBase2<T> where T : TutorialSteps<T>
{
	/// <summary>
	/// The tutorial of this kind that runs now (null: none).
	/// </summary>
	public static T sRunning;

	string m_WaitEvent;
	int m_WaitStep = -1;

	public override void Setup(int progress)
	{
		sRunning = (T)this;
		base.Setup(progress);
	}

	public override void OnTutorialQuit()
	{
		base.OnTutorialQuit();
		if (sRunning == this)
		{
			sRunning = null;
		}
	}

	void OnDestroy()
	{
		if (sRunning == this)
		{
			sRunning = null;
		}
	}

	/// <summary>
	/// The current step waits for the event ev; its progress is saved, so that a reload resumes here.
	/// </summary>
	protected void WaitEvent(string ev)
	{
		m_WaitEvent = ev;
		m_WaitStep = Progress;
		SaveProgress();
	}

	/// <summary>
	/// True while the running tutorial's current step waits for ev.
	/// </summary>
	protected static bool IsWaiting(string ev)
	{
		TutorialSteps<T> t = sRunning;
		return t != null && t.m_WaitEvent == ev && t.m_WaitStep == t.Progress;
	}

	/// <summary>
	/// The event ev happened: the running tutorial goes to its next step when it waits for it.
	/// </summary>
	protected static bool Fire(string ev)
	{
		if (!IsWaiting(ev))
		{
			return false;
		}
		TutorialSteps<T> t = sRunning;
		t.m_WaitEvent = null;
		t.m_WaitStep = -1;
		t.NextTutorial();
		return true;
	}

	/// <summary>
	/// Ends the running tutorial at once (it counts as done).
	/// </summary>
	protected static void Finish()
	{
		if (sRunning != null)
		{
			((TutorialSteps<T>)sRunning).QuitTutorial();
		}
	}

	/// <summary>
	/// True when the running tutorial has passed the step.
	/// </summary>
	protected static bool IsPassed(int step)
	{
		return sRunning != null && ((TutorialSteps<T>)sRunning).Progress > step;
	}

	/// <summary>
	/// Shows the field arrow over the first object of type C (none: no arrow); returns it.
	/// </summary>
	protected C ArrowOn<C>() where C : Component
	{
		C target = FindObjectOfType<C>();
		if (target != null)
		{
			ActiveArrowOnField(target.transform);
		}
		return target;
	}
}
