using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character on the island (a cat or a helper). It runs one CharacterStateBase at a time and
/// faces left or right, front or back. When a state ends the character takes the state asked for
/// meanwhile, else an island cat walks about freely and a helper stands still.
/// </summary>
public class Character : MonoBehaviour
{
	public enum DIRECTION
	{
		Left = 0,
		Right = 1,
	}

	/// <summary>
	/// How a state's routine is switched.
	/// </summary>
	public enum ROUTINE_TRAITS
	{
		None = 0,
		/// <summary>
		/// A requested state change is applied after the running move has finished.
		/// </summary>
		DelayMovedState = 1,
	}

	/// <summary>
	/// Direction of the top of a jump arc.
	/// </summary>
	public static readonly Vector3 JumpVector = Vector3.up;

	[HideInInspector]
	public string m_NName;

	public CharacterAccessoryManager m_AccessoryManager;

	public float WalkSpeed = 2f;
	public float RunningSpeed = 5f;

	/// <summary>
	/// Randomises the walk and run speeds when set. Helpers turn it off.
	/// </summary>
	[HideInInspector]
	public bool RandomMoveSpped = true;

	/// <summary>
	/// No voice or sound effects when set.
	/// </summary>
	[HideInInspector]
	public bool Mute = false;

	[System.NonSerialized]
	public CharacterStateBase CurrentState;

	/// <summary>
	/// The decoration the character used last.
	/// </summary>
	[System.NonSerialized]
	public DecopartsManager LastUseDecoparts;

	CharacterAnimeManager m_AnimeManager;
	DIRECTION m_Direction = DIRECTION.Left;
	bool m_Back;

	/// <summary>
	/// A state asked for while a move of a DelayMovedState state was under way.
	/// </summary>
	class NextState
	{
		public CharacterState state;
		public object param;
		public bool resumed;
	}
	NextState m_NextState;

	void Awake()
	{
		m_AnimeManager = GetComponent<CharacterAnimeManager>();
		if (m_AccessoryManager == null)
		{
			m_AccessoryManager = GetComponent<CharacterAccessoryManager>();
		}
	}

	void Start()
	{
		if (RandomMoveSpped)
		{
			float rate = Random.Range(0.8f, 1.2f);
			WalkSpeed *= rate;
			RunningSpeed *= rate;
		}
	}

	void Update()
	{
		if (m_NextState != null && (CurrentState == null || !CurrentState.IsMoving))
		{
			var next = m_NextState;
			m_NextState = null;
			ChangeState(next.state, next.param, next.resumed);
		}
	}

	void OnDestroy()
	{
		if (CurrentState != null)
		{
			CurrentState.End();
		}
		CatController.Remove(this);
	}

	internal CharacterAnimeManager AnimeManager
	{
		get
		{
			if (m_AnimeManager == null)
			{
				m_AnimeManager = GetComponent<CharacterAnimeManager>();
			}
			return m_AnimeManager;
		}
	}

	/// <summary>
	/// Facing; setting it turns the image.
	/// </summary>
	public DIRECTION Direction
	{
		get { return m_Direction; }
		set
		{
			m_Direction = value;
			if (AnimeManager != null) AnimeManager.UpdateImage();
		}
	}

	/// <summary>
	/// Showing its back (going away, up the screen).
	/// </summary>
	internal bool IsBack
	{
		get { return m_Back; }
		set
		{
			m_Back = value;
			if (AnimeManager != null) AnimeManager.UpdateImage();
		}
	}

	/// <summary>
	/// The kind of the current state (Walk while it has none).
	/// </summary>
	public CharacterState State
	{
		get { return CurrentState != null ? CurrentState.State : CharacterState.Walk; }
	}

	/// <summary>
	/// Chances of the optional motions (master data, one row for every cat).
	/// </summary>
	public CharaAnimeOptionParam.InnerClass Param
	{
		get { return GameController.sInstance.m_CharaAnimeOptionParam.Param[0]; }
	}

	public static DIRECTION IfLRTurn(DIRECTION direction, bool turned)
	{
		return turned ? Turn(direction) : direction;
	}

	public static bool IsLeft(DIRECTION direction)
	{
		return direction == DIRECTION.Left;
	}

	public static DIRECTION Turn(DIRECTION direction)
	{
		return direction == DIRECTION.Left ? DIRECTION.Right : DIRECTION.Left;
	}

	#region state

	/// <summary>
	/// Starts the character in a state (param goes to the state's Routine).
	/// </summary>
	public void SetStartState(CharacterState state, object param)
	{
		ChangeState(state, param, false);
	}

	/// <summary>
	/// Starts the character in a state as resumed from saved data (at its work at once).
	/// </summary>
	public void Resume(CharacterState state, object param)
	{
		ChangeState(state, param, true);
	}

	/// <summary>
	/// Leaves the current state for another. When the current state delays changes until its move
	/// ends (DelayMovedState) and it is moving, the change waits for that.
	/// </summary>
	public void ChangeState(CharacterState state, object param = null, bool resumed = false)
	{
		if (CurrentState != null && CurrentState.RoutineTraits == ROUTINE_TRAITS.DelayMovedState && CurrentState.IsMoving)
		{
			m_NextState = new NextState { state = state, param = param, resumed = resumed };
			return;
		}
		CharacterStateBase next = CreateState(state, param);
		if (next == null)
		{
			Debug.LogError(name + ": no state " + state);
			return;
		}
		ChangeState(next, param, resumed);
	}

	/// <summary>
	/// Leaves the current state for the given one.
	/// </summary>
	internal void ChangeState(CharacterStateBase next, object param, bool resumed)
	{
		m_NextState = null;
		var previous = CurrentState;
		CurrentState = next;
		if (previous != null)
		{
			previous.End();
		}
		next.Begin(param, resumed);
	}

	/// <summary>
	/// The state has ended by itself: the character takes the next one.
	/// </summary>
	internal void OnStateEnded(CharacterStateBase state)
	{
		if (CurrentState != state || !this)
		{
			return;
		}
		if (m_NextState != null)
		{
			var next = m_NextState;
			m_NextState = null;
			ChangeState(next.state, next.param, next.resumed);
		}
		else
		{
			Restart();
		}
	}

	/// <summary>
	/// Leaves the current work: an island cat goes back to walking, another character waits.
	/// </summary>
	public void Restart()
	{
		if (CatController.IsIslandCat(this))
		{
			ChangeState(CharacterState.Walk);
			return;
		}
		var previous = CurrentState;
		CurrentState = null;
		m_NextState = null;
		if (previous != null)
		{
			previous.End();
		}
		if (AnimeManager != null)
		{
			AnimeManager.PlayLoop(CharaAnime.Wait);
		}
	}

	/// <summary>
	/// True when the character is about to go to work (asked while it was moving).
	/// </summary>
	public bool IsNextStateWorking()
	{
		if (m_NextState == null)
		{
			return false;
		}
		return CharacterState.Build <= m_NextState.state && m_NextState.state <= CharacterState.GateNyan;
	}

	/// <summary>
	/// The facility let its worker go: back to walking.
	/// </summary>
	public void EndFacilityWorking()
	{
		if (State == CharacterState.Facility)
		{
			Restart();
		}
	}

	/// <summary>
	/// The player tapped the character: the state's reaction, or a free cat stops and looks.
	/// </summary>
	public void TapReaction()
	{
		if (CurrentState != null && CurrentState.DefaultTapReaction != null)
		{
			CurrentState.DefaultTapReaction.Execute();
			return;
		}
		switch (State)
		{
			case CharacterState.Walk:
			case CharacterState.Sleep:
			case CharacterState.Glad:
				if (!Mute)
				{
					EL_Singleton<SoundManager>.GetInstance().Play((SoundManager.SE)((int)SoundManager.SE.CatVoice1 + Random.Range(0, 5)));
				}
				ChangeState(CharacterState.Focus);
				break;
		}
	}

	CharacterStateBase CreateState(CharacterState state, object param)
	{
		var anime = AnimeManager;
		switch (state)
		{
			case CharacterState.Walk:					return new WalkState(this, anime);
			case CharacterState.Sleep:
			case CharacterState.Glad:
			case CharacterState.Focus:					return new RestState(this, anime, state);
			case CharacterState.GotoDecoparts:			return new CharacterState_GotoDecoparts(this, anime);
			case CharacterState.Build:					return new CharacterState_Build(this, anime);
			case CharacterState.Facility:				return new CharacterState_Facility(this, anime);
			case CharacterState.Farming:				return new CharacterState_Farming(this, anime);
			case CharacterState.CareAnimal:				return new CharacterState_CareAnimal(this, anime);
			case CharacterState.TreeDestroy:
				// The fishing state carries this kind too: a cat sent to a pier point fishes.
				if (param is Pier.Position) return new CharacterState_Fishing(this, anime);
				return new DestroyState(this, anime);
			case CharacterState.Explorer:				return new CharacterState_Explorer(this, anime);
			case CharacterState.BoatRepair:				return new CharacterState_BoatRepair(this, anime);
			case CharacterState.Fishery:
				// Going on a boat trip, watching the boat leave, or watching the fishery.
				if (param is FisheryBoat.CompleteRouteParam) return new CharacterState_Fishery(this, anime);
				if (param is CharacterState_WatchFishery.fl) return new CharacterState_WatchFishery(this, anime);
				return new CharacterState_WatchFishing(this, anime);
			case CharacterState.ExtendCat:				return new CharacterState_ExtendCat(this, anime);
			case CharacterState.GateNyan:				return new CharacterState_GateNyan(this, anime);
			case CharacterState.AccessoryPose:			return new CharacterState_AccessoryPose(this, anime);
			case CharacterState.AccessoryShop:			return new CharacterState_AccessoryShop(this, anime);
			case CharacterState.Decoparts_Fountain2:	return new CharacterState_Decoparts_Fountain2(this, anime);
			case CharacterState.Decoparts_GoldFishBowl:	return new CharacterState_Decoparts_GoldFishBowl(this, anime);
			case CharacterState.Decoparts_HydrangeaTemple: return new CharacterState_Decoparts_HydrangeaTemple(this, anime);
			case CharacterState.Decoparts_IcePond:		return new CharacterState_Decoparts_IcePond(this, anime);
			case CharacterState.Decoparts_Rafflesia:	return new CharacterState_Decoparts_Rafflesia(this, anime);
			case CharacterState.Decoparts_SakuraBig:	return new CharacterState_Decoparts_SakuraBig(this, anime);
			case CharacterState.Decoparts_Stage:		return new CharacterState_Decoparts_Stage(this, anime);
			case CharacterState.Decoparts_StagePerfomer: return new CharacterState_Decoparts_StagePerfomer(this, anime);
			case CharacterState.Decoparts_IceStage:		return new CharacterState_Decoparts_IceStage(this, anime);
			case CharacterState.Decoparts_IceStagePerfomer: return new CharacterState_Decoparts_IceStagePerfomer(this, anime);
			case CharacterState.Decoparts_PKidsStage:	return new CharacterState_Decoparts_PKidsStage(this, anime);
			case CharacterState.Decoparts_PKidsStagePerfomer: return new CharacterState_Decoparts_PKidsStagePerfomer(this, anime);
			case CharacterState.Decoparts_FunassyiStage: return new CharacterState_Decoparts_FunassyiStage(this, anime);
			case CharacterState.Decoparts_FunassyiStagePerfomer: return new CharacterState_Decoparts_FunassyiStagePerfomer(this, anime);
			case CharacterState.IslandIcon:				return new CharacterState_IslandIcon(this, anime);
			case CharacterState.DebugJump:				return new CharacterState_DebugJump(this, anime);
		}
		// Any other kind is served by the class named after it (CharacterState_<kind>).
		System.Type type = typeof(Character).Assembly.GetType("CharacterState_" + state);
		if (type == null || !typeof(CharacterStateBase).IsAssignableFrom(type))
		{
			return null;
		}
		return (CharacterStateBase)System.Activator.CreateInstance(type, this, anime);
	}

	#endregion

	#region look

	public void PlayLoopAnime(CharaAnime anime)
	{
		AnimeManager.PlayLoop(anime);
	}

	public void SetFront()
	{
		IsBack = false;
	}

	public void SetBack()
	{
		IsBack = true;
	}

	public void SetLeft()
	{
		Direction = DIRECTION.Left;
	}

	public void SetRight()
	{
		Direction = DIRECTION.Right;
	}

	/// <summary>
	/// Faces left or right at random.
	/// </summary>
	public void SetLeftOrRight()
	{
		SetLeftOrRight(Random.Range(0, 2) == 0);
	}

	public void SetLeftOrRight(bool left)
	{
		Direction = left ? DIRECTION.Left : DIRECTION.Right;
	}

	#endregion

	/// <summary>
	/// Removes the character from the island.
	/// </summary>
	public void Destroy()
	{
		if (CurrentState != null)
		{
			CurrentState.End();
			CurrentState = null;
		}
		CatController.Remove(this);
		Object.Destroy(gameObject);
	}

	#region free states

	/// <summary>
	/// A free cat's life: steps about the map, now and then rests, sleeps, shows off an accessory
	/// motion or goes to play with a decoration next to it.
	/// </summary>
	class WalkState : CharacterStateBase
	{
		public WalkState(Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.Walk, CharacterStateType.Free)
		{
		}

		public override IEnumerator Routine(object param, bool resumed)
		{
			while (true)
			{
				// A decoration next to the cat may take it to play.
				if (HasMap() && Random.Range(0, 100) < 20)
				{
					DecopartsManager.Param usable = DecopartsManager.GetUsableDecoparts(character);
					if (usable != null)
					{
						character.ChangeState(usable.state, usable);
						yield break;
					}
				}
				int roll = Random.Range(0, 100);
				if (roll < 60)
				{
					// A few steps from cell to cell.
					int steps = Random.Range(1, 5);
					int cell = HasMap() ? MapController.Position2NearMapId(GetPosition()) : -1;
					var path = new List<Vector3>();
					for (int i = 0; i < steps && cell >= 0; i++)
					{
						List<int> next = GetMovableNeighbours(cell);
						if (next.Count == 0) break;
						cell = next[Random.Range(0, next.Count)];
						path.Add(GetPositionByMapId(cell));
					}
					if (path.Count > 0)
					{
						GotoWalkLiner(path.ToArray());
						yield return null;
						continue;
					}
					WaitAsync(Random.Range(1f, 3f));
					yield return null;
				}
				else if (roll < 80)
				{
					WaitAsync(Random.Range(1f, 3f));
					yield return null;
				}
				else if (roll < 88 && character.m_AccessoryManager != null && character.m_AccessoryManager.HasSpecialMotion())
				{
					ChangeState(CharacterState.AccessoryPose);
					yield break;
				}
				else if (roll < 94)
				{
					ChangeState(CharacterState.Sleep);
					yield break;
				}
				else
				{
					ChangeState(CharacterState.Glad);
					yield break;
				}
			}
		}
	}

	/// <summary>
	/// A short rest of a free cat: sleeping, being glad, or looking up when tapped.
	/// </summary>
	class RestState : CharacterStateBase
	{
		public RestState(Character chara, CharacterAnimeManager anime, CharacterState state)
			: base(chara, anime, state, CharacterStateType.Free)
		{
		}

		public override IEnumerator Routine(object param, bool resumed)
		{
			switch (State)
			{
				case CharacterState.Sleep:
					PlayAnimeAsync(CharaAnime.SleepBegin, false);
					yield return null;
					PlayLoop(CharaAnime.Sleeping);
					WaitForSecond(Random.Range(5f, 15f));
					yield return null;
					PlayAnimeAsync(CharaAnime.SleepEnd, false);
					yield return null;
					break;
				case CharacterState.Glad:
					PlayAnimeAsync(CharaAnime.Glad, Random.Range(1, 3), false);
					yield return null;
					break;
				case CharacterState.Focus:
					character.SetFront();
					PlayAnimeAsync(CharaAnime.Surprise, false);
					yield return null;
					WaitAsync(1f);
					yield return null;
					PlayAnimeAsync(CharaAnime.Glad, false);
					yield return null;
					break;
			}
		}
	}

	/// <summary>
	/// Clears a tree or a rock: runs to it, works the axe or the pickaxe, and brings it down.
	/// </summary>
	class DestroyState : CharacterStateBase
	{
		static readonly Vector2Int[] sSides = { new Vector2Int(0, 0), new Vector2Int(1, 1) };

		public DestroyState(Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.TreeDestroy, CharacterStateType.Work)
		{
		}

		public override IEnumerator Routine(object param, bool resumed)
		{
			var target = (GameObject)param;
			var objManager = target.GetComponent<ObjectManager>();
			if (objManager != null)
			{
				GotoRunning(objManager, sSides);
			}
			else
			{
				GotoRunningLiner(target.transform.localPosition + new Vector3(-2f, 0f, 0f), true);
			}
			yield return null;

			SetLookDirectionLR(target.transform.localPosition);
			var rock = target.GetComponent<RockManager>();
			PlayAnimeAsync(rock != null ? CharaAnime.PickaxeNoSE : CharaAnime.Kuwa, 3, false);
			yield return null;

			var obstacle = target.GetComponent<ObstacleTreeManager>();
			if (obstacle != null)
			{
				obstacle.DestroyReserve();
				obstacle.SetChopAction();
				obstacle.SetFallsDownAction(true);
			}
			if (rock != null)
			{
				rock.DestroyReserve();
				rock.CreateParticle();
				rock.DestroyStart();
			}
			PlayAnimeAsync(CharaAnime.Glad, 2, false);
			yield return null;
		}
	}

	#endregion
}
