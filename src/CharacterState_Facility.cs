/*
 * Sends a character to a processing facility and keeps it working while the facility reports
 * IsBaking. Routine reaches the entrance, either through the map or by an extra linear path. Each
 * cycle then moves to the work point, loops the work animation, and goes back to the entry.
 * Positions come from the facility's local position plus facilityOffset. Several calls take
 * _GetFacilityPosition or _GetWorkPosition as delegates, so the character keeps following the
 * facility if it moves.
 */
using System.Collections;
using System.Linq;
using TamaExtra.Tools;
using UnityEngine;

public class CharacterState_Facility : CharacterStateBase
{
	ProcessingFacilityManager	facility;
	Transform					facilityTransform;
	ObjectManager				objManager;

	/// <summary>
	/// Non-zero only for the two factory objects named in Routine, where it is their grandparent's
	/// local position.
	/// </summary>
	Vector3						facilityOffset		= Vector3.zero;

	private bool HasExtendPath()
	{
		return facility.ExtendGoPath != null && facility.ExtendGoPath.Length > 0;
	}

	/// <summary>
	/// nearGrid is the map id nearest to the first extend point. A forward path skips that first
	/// point and ends at GoCatTarget, shifted by the facility position minus the "Game" object
	/// position. A reverse path lists every point backwards, ending at the first. With three
	/// points, forward is [p+o1, p+o2, target] and reverse is [p+o2, p+o1, p+o0].
	/// </summary>
	private Vector3[] GenerateExtendPath( bool reverse, out int nearGrid)
	{
		var orgPath	= facility.ExtendGoPath;

		Vector3[]	path;

		var p		= facility.transform.position;
		nearGrid	= MapController.GetNearMapId( p + orgPath[ 0 ] );
		if ( ! reverse )
		{
			path = new Vector3[ facility.ExtendGoPath.Length ];
			for ( int i = 0; i < orgPath.Length - 1; i++ )
			{
				path[ i ]	= p + orgPath[ i + 1 ];
			}
			path[ orgPath.Length - 1 ] = facility.GoCatTarget + ( facility.transform.position ) - GameObject.Find( "Game" ).transform.position;
		}
		else
		{
			path = new Vector3[ facility.ExtendGoPath.Length ];
			for ( int i = 0; i < orgPath.Length; ++i )
			{
				path[ orgPath.Length - i - 1 ]	= p + orgPath[ i ];
			}
		}

		return path;
	}

	private Vector3 _GetFacilityPosition()
	{
		return facilityTransform.localPosition + facilityOffset;
	}

	private Vector3 _GetWorkPosition()
	{
		var offset	= facilityTransform.localPosition;

		// Scaling the work point by the facility's local scale mirrors it when the facility is
		// flipped; for example, a scale of (-1,1,1) negates x.
		return   offset + Vector3.Scale( facilityTransform.localScale, facility.m_WorkPoint.localPosition ) + facilityOffset;
	}

	public CharacterState_Facility( Character chara, CharacterAnimeManager anime )
		: base( chara, anime, CharacterState.Facility, CharacterStateType.Work )
	{
	}

	public override IEnumerator Routine( object param, bool resumed )
	{
		var obj = ( GameObject )param;
		facility		= obj.GetComponent< ProcessingFacilityManager >();
		facilityTransform	= facility.transform;

		objManager	= obj.GetComponent< ObjectManager >();

		if ( obj.name == "FISHBAITFACTORY" || obj.name == "SCOOPFACTORY" )
		{
			facilityOffset = obj.transform.parent.parent.localPosition;
		}
		else
		{
			facilityOffset = Vector3.zero;
		}

		// Registered only for the approach and released right after the character arrives.
		RegisterMoveTarget( objManager );

		int entryGrid = 0;
		Vector3[] extendPath = null;
		if ( ! HasExtendPath() )
		{
			entryGrid = objManager.m_MapId;
		}
		else
		{
			extendPath = GenerateExtendPath( false, out entryGrid );
		}

		if ( !resumed )
		{
			if ( ! HasExtendPath() )
			{
				GotoRunning( this.objManager, facility.GoCatTarget, false );
				yield return null;
			}
			else
			{
				GotoRunning( entryGrid, false );
				yield return null;
			}
		}
		else
		{
			// A resumed run is placed on the entry grid instead of running there.
			SetPosition( MapController.GetPositionByMapID( entryGrid ) );
		}
		UnregisterMoveTarget();

		// Each pass is one work cycle. resumed is cleared at the end, so only the first cycle
		// skips the walking and running.
		while ( facility.IsBaking )
		{
			if ( ! resumed && HasExtendPath() )
			{
				GotoRunningLiner( extendPath, false, true );
				yield return null;
			}

			// Baking may end during the extend path walk; the character then switches to the Walk
			// state.
			if ( !facility.IsBaking )
			{
				ChangeState( CharacterState.Walk );
				yield return null;
				break;
			}

			// When the facility uses a door, it is opened before each move through it and closed
			// after.
			if ( facility.IsOpeningDoor )
			{
				facility.OpenDoor();
			}

			this.RunAsyncAndBlockedResume( this._GotoWorkPoint( resumed ) );
			yield return null;

			if ( facility.IsOpeningDoor )
			{
				facility.CloseDoor();
			}

			this.RunAsyncAndBlockedResume( this._PlayWorkAnimation() );
			yield return null;

			if ( facility.IsOpeningDoor )
			{
				facility.OpenDoor();
			}

			this.RunAsyncAndBlockedResume( this._BackToEntry() );
			yield return null;

			if ( facility.IsOpeningDoor )
			{
				facility.CloseDoor();
			}

			resumed = false;
		}
	}

	private IEnumerator _GotoWorkPoint( bool resumed )
	{
		Vector3 begin;
		Vector3 end;
		if ( ! facility.m_jump )
		{
			begin	= facility.m_RunStartPoint.localPosition;
			end		= facility.m_RunFinishPoint.localPosition;
		}
		else
		{
			begin	= facility.m_RunStartPoint.localPosition;
			end		= facility.m_RunFinishPoint.localPosition + facility.m_NewWorkPoint;
		}

		var basePosition = _GetFacilityPosition();

		SetPosition( basePosition + begin );

		if ( ! resumed )
		{
			if ( ! facility.m_jump )
			{
				// Time is the 2D distance divided by running speed, with z ignored. Example: a
				// distance of 3 at speed 6 takes 0.5 seconds.
				float time = ( (Vector2)( end - begin ) ).magnitude / character.RunningSpeed;
				
				SetLookDirection( basePosition + end );
				animeManager.UpdateImage();

				PlayAnimeAndMoveAsync( CharaAnime.Run, _GetFacilityPosition, end, time );
				yield return null;
			}
			else
			{
				character.Direction = _GetJumpDirection();
				PlayJumpMotionToDynamicObjectAsync( _GetFacilityPosition, end, facility.m_jumpSpeed, 1f );
				yield return null;
			}
		}
		else
		{
			SetPosition( basePosition + end );
			yield return null;
		}
	}
	
	void _SetWorkingDirection()
	{
		character.Direction = Character.IfLRTurn( facility.m_workingDirection, _IsTurned() );
	}
	private IEnumerator _PlayWorkAnimation()
	{
		facility.StartWorking();

		var workAnimes = facility.m_workAnimes;

		var turned = _IsTurned();

		_SetWorkingDirection();

		// With two or more work animations, the first plays once at the work position and the
		// second loops; a single animation simply loops.
		if ( workAnimes.Length > 1 )
		{
			PlayAnimeAndMoveAsync( workAnimes[ 0 ], _GetWorkPosition, Vector3.zero, -1 );
			yield return null;

			animeManager.PlayLoop( workAnimes[ 1 ] );
		}
		else
		{
			animeManager.PlayLoop( workAnimes[ 0 ] );
		}

		while ( facility.IsBaking )
		{
			// The facing is reapplied whenever the object's TurnFlag flips while working.
			if( turned != _IsTurned() )
			{
				_SetWorkingDirection();
				turned = _IsTurned();
				if ( facility.name == "SUSHISHOP" ) //寿司やの座った状態からの反転
				{
					_PlayFirstAnime();
				}
			}

			// The character is snapped to the work position every frame so it stays on the
			// facility.
			SetPosition( _GetWorkPosition() );

			yield return null;
		}
		
		facility.FinishWorkingCat();
	}
	private void _PlayFirstAnime()
	{
		// On an empty array ElementAtOrDefault yields 0, and nothing is played.
		var anime = facility.m_workAnimes.ElementAtOrDefault(0);
		if ( anime != 0 )
		{
			animeManager.PlayLoop( anime, true );
		}
	}

	private bool _IsTurned()
	{
		return objManager.TurnFlag;
	}

	private Character.DIRECTION _GetJumpDirection()
	{
		return Character.IfLRTurn( facility.m_jumpDirection, _IsTurned() );
	}

	private IEnumerator _BackToEntry()
	{
		Vector3 begin;
		Vector3 end;
		if ( ! facility.m_jump )
		{
			begin	= facility.m_RunFinishPoint.localPosition;
			end		= facility.m_RunStartPoint.localPosition;
		}
		else
		{
			begin	= facility.m_RunFinishPoint.localPosition + facility.m_NewWorkPoint;
			end		= facility.m_RunStartPoint.localPosition;
		}

		// The return trip is timed with WalkSpeed rather than the running speed used on the way
		// in.
		float time = ( (Vector2)( end - begin ) ).magnitude / character.WalkSpeed;

		SetPosition( _GetFacilityPosition() + begin );
		SetLookDirection( _GetFacilityPosition() + end );
		this.animeManager.UpdateImage();

		if ( !facility.m_jump )
		{
			
			PlayLoopAnimeAndMoveAsync( CharaAnime.Walk, _GetFacilityPosition() + end, time );
			yield return null;
		}
		else
		{
			// For jumping facilities, the return jump faces opposite to the jump direction.
			character.Direction = Character.Turn( _GetJumpDirection() );
			PlayJumpMotionToDynamicObjectAsync( _GetFacilityPosition, end, facility.m_jumpSpeed, 1f );
			yield return null;
		}

		if ( !HasExtendPath() )
		{
			// Without an extend path, the character is snapped straight to the facility's target
			// point.
			SetPosition( NormalizePosition( _GetFacilityPosition() + facility.GoCatTarget ) );
		}
		else
		{
			int grid;
			Vector3[] path = GenerateExtendPath( true, out grid );

			GotoWalkLiner( path );
			yield return null;
			SetNormalizePosition();
		}
	}

	public void EndWorking()
	{
		character.Restart();
	}
}
