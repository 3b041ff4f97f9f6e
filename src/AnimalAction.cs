/*
 * Animates an animal sprite from its AnimalManager state. NONE and FINISH show a hungry loop, and
 * GROWING walks between points handed out by the parent DomesticAnimalManager, pausing for a few
 * wait animations now and then. When the mapped state changes, Update runs the end hook and then
 * the start hook, and it runs the update hook every frame. An active jump overrides all of this
 * until it lands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalAction : MonoBehaviour
{
	private enum State
	{
		None,
		Hungry,
		Walk
	}

	protected exSprite sprite;

	protected exSpriteAnimation spriteAnimation;

	protected AnimalManager animalManager;

	protected string lowerName;

	protected DomesticAnimalManager domesticAnimalManage;

	private AnimalAction.State beforeState;

	private Vector3 fromPosition;

	private Vector3 toPosition;

	private float moveTime;

	private float moveTimeCount;

	[SerializeField]
	private float walkSpeed = 2f;

	[SerializeField]
	private float waitActionFreq = 2f;

	[SerializeField]
	private float JumpTime = 0.33333334f;

	/// <summary>
	/// -1 means no jump; zero or more is the elapsed jump time.
	/// </summary>
	private float jumpTimeCount = -1f;

	private Vector3 jumpStartPosition = Vector3.zero;

	private Vector3 jumpTopPosition = Vector3.zero;

	/// <summary>
	/// Move point currently held, -1 before the first; it is passed to the parent to get the next
	/// point and released when the walk ends.
	/// </summary>
	private int movePointIndex = -1;

	/// <summary>
	/// Starts at float max so no pause triggers before StartWalk sets it.
	/// </summary>
	private float waitTimeCountdown = 3.40282347E+38f;

	/// <summary>
	/// Wait animations left in the current pause; -1 means the next pause draws a count from 2 to
	/// 4.
	/// </summary>
	private int waitCount = -1;

	protected virtual void Awake()
	{
		this.sprite = base.GetComponent<exSprite>();
		this.spriteAnimation = base.GetComponent<exSpriteAnimation>();
		this.animalManager = base.GetComponent<AnimalManager>();
		this.lowerName = base.transform.name.ToLower();
		// Requires an AnimalManager whose m_Parent has a DomesticAnimalManager.
		this.domesticAnimalManage = this.animalManager.m_Parent.GetComponent<DomesticAnimalManager>();
		base.transform.localPosition = AnimalAction.NormalizePosition(base.transform.localPosition);
	}

	/// <summary>
	/// Any other state maps to None, which runs no hooks.
	/// </summary>
	private static AnimalAction.State ConvertState(AnimalManager.AnimalState state)
	{
		switch (state)
		{
		case AnimalManager.AnimalState.NONE:
		case AnimalManager.AnimalState.FINISH:
			return AnimalAction.State.Hungry;
		case AnimalManager.AnimalState.GROWING:
			return AnimalAction.State.Walk;
		default:
			return AnimalAction.State.None;
		}
	}

	/// <summary>
	/// Hops by the offset (0, 1, -0.577) and back; Update runs only UpdateJump until the hop ends.
	/// </summary>
	public void Jump()
	{
		Vector3 b = new Vector3(0f, 1f, -0.57735056f);
		if (this.spriteAnimation != null)
		{
			this.spriteAnimation.Play(this.lowerName + "_walk");
		}
		this.jumpTimeCount = 0f;
		this.jumpStartPosition = base.transform.localPosition;
		this.jumpTopPosition = this.jumpStartPosition + b;
	}

	private void UpdateJump()
	{
		this.jumpTimeCount += Time.deltaTime;
		// Progress is split into halves, each remapped to 0..1; progress 0.75 gives 0.5, halfway
		// back down.
		float value = Mathf.Clamp01(this.jumpTimeCount / this.JumpTime);
		if (value < 0.5f)
		{
			value += value;
			base.transform.localPosition = Vector3.Lerp(this.jumpStartPosition, this.jumpTopPosition, value);
		}
		else
		{
			value = value + value - 1f;
			base.transform.localPosition = Vector3.Lerp(this.jumpTopPosition, this.jumpStartPosition, value);
		}
		// Snaps to the start position and resets to -1 so Update resumes the state hooks.
		if (this.jumpTimeCount >= this.JumpTime)
		{
			base.transform.localPosition = this.jumpStartPosition;
			this.jumpTimeCount = -1f;
		}
	}

	private void _Start(AnimalAction.State state)
	{
		switch (state)
		{
		case AnimalAction.State.Hungry:
			this.StartHungry();
			break;
		case AnimalAction.State.Walk:
			this.StartWalk();
			break;
		}
	}

	private void _Update(AnimalAction.State state)
	{
		switch (state)
		{
		case AnimalAction.State.Hungry:
			this.UpdateHungry();
			break;
		case AnimalAction.State.Walk:
			this.UpdateWalk();
			break;
		}
	}

	private void _End(AnimalAction.State state)
	{
		switch (state)
		{
		case AnimalAction.State.Hungry:
			this.EndHungry();
			break;
		case AnimalAction.State.Walk:
			this.EndWalk();
			break;
		}
	}

	private void Update()
	{
		if (this.jumpTimeCount >= 0f)
		{
			this.UpdateJump();
			return;
		}
		AnimalAction.State state = AnimalAction.ConvertState(this.animalManager.m_State);
		if (this.beforeState != state)
		{
			this._End(this.beforeState);
			this._Start(state);
			this.beforeState = state;
		}
		this._Update(state);
	}

	/// <summary>
	/// Runs the start hook for the current state without an end hook and without touching
	/// beforeState.
	/// </summary>
	public void SetStart()
	{
		AnimalAction.State state = AnimalAction.ConvertState(this.animalManager.m_State);
		this._Start(state);
	}

	protected virtual void StartHungry()
	{
		if (this.spriteAnimation != null)
		{
			this.spriteAnimation.Play(this.lowerName + "_hungry");
		}
	}

	protected virtual void EndHungry()
	{
	}

	protected virtual void UpdateHungry()
	{
		if (this.spriteAnimation == null)
		{
			return;
		}
		string text = this.lowerName + "_hungry";
		if (!this.spriteAnimation.IsPlaying(text))
		{
			this.spriteAnimation.Play(text);
		}
	}

	protected virtual void StartWalk()
	{
		this.waitTimeCountdown = UnityEngine.Random.value * this.waitActionFreq;
		this.waitCount = -1;
		this._SetNextMovePoint();
	}

	protected virtual void EndWalk()
	{
		this.domesticAnimalManage.ResetMovePoint(this.movePointIndex);
	}

	protected void _SetNextMovePoint()
	{
		string text = this.lowerName + "_walk";
		if (!this.spriteAnimation.IsPlaying(text))
		{
			this.spriteAnimation.Play(text);
		}
		KeyValuePair<Vector3, int> movePoint = this.domesticAnimalManage.GetMovePoint(this.movePointIndex);
		this.fromPosition = AnimalAction.NormalizePosition(base.transform.localPosition);
		this.toPosition = AnimalAction.NormalizePosition(movePoint.Key);
		this.movePointIndex = movePoint.Value;
		// Travel time is distance divided by walkSpeed varied by up to 10%; 4 units at speed 2
		// with factor 1 takes 2 s.
		this.moveTime = (this.toPosition - this.fromPosition).magnitude / (UnityEngine.Random.Range(0.9f, 1.1f) * this.walkSpeed);
		this.moveTimeCount = 0f;
	}

	protected virtual void UpdateWalk()
	{
		float deltaTime = Time.deltaTime;
		this.waitTimeCountdown -= deltaTime;
		if (this.waitTimeCountdown <= 0f)
		{
			// When the countdown expires, movement freezes while the wait animations play back to
			// back. Once they are used up, the countdown resets to 0.8 to 1.2 times waitActionFreq
			// and waitCount falls to -1.
			if (this.waitCount < 0)
			{
				this.waitCount = UnityEngine.Random.Range(2, 5);
			}
			if (this.waitCount > 0)
			{
				string text = this.lowerName + "_wait";
				if (this.spriteAnimation.IsPlaying(text))
				{
					return;
				}
				this.waitCount--;
				this.spriteAnimation.Play(text);
				return;
			}
			else
			{
				this.waitTimeCountdown = UnityEngine.Random.Range(0.8f, 1.2f) * this.waitActionFreq;
				this.waitCount--;
				this.spriteAnimation.Play(this.lowerName + "_walk");
			}
		}
		this.moveTimeCount += deltaTime;
		float value = Mathf.Clamp01(this.moveTimeCount / this.moveTime);
		base.transform.localPosition = Vector3.Lerp(this.fromPosition, this.toPosition, value);
		this._SetSpriteDirection(this.fromPosition.x < this.toPosition.x);
		if (this.moveTimeCount >= this.moveTime)
		{
			// Arriving at a point cuts the countdown by 2, so the next pause comes sooner.
			this.waitTimeCountdown -= 2f;
			this._SetNextMovePoint();
		}
	}

	private void _SetSpriteDirection(bool left)
	{
		Vector2 scale = this.sprite.scale;
		// Positive x scale when the target's x is greater, negative otherwise.
		scale.x = ((!left) ? (-Mathf.Abs(scale.x)) : Mathf.Abs(scale.x));
		this.sprite.scale = scale;
	}

	private static Vector3 NormalizePosition(Vector3 p)
	{
		// z = y / 750, so y of 150 gives z of 0.2.
		p.z = p.y / 750f;
		return p;
	}
}
