/*
 * Moves an extra character out to a field extension and keeps it working there until the extension
 * is done. The waypoint path is chosen from the signboard id, the field id and the character's
 * index. The character runs the path and then loops work animations forever. An interrupt
 * registered in the constructor ends that loop once the field has extended: the character walks
 * back to the creation point and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterState_ExtendCat : CharacterStateBase
{
	/// <summary>
	/// The parameter object passed to Routine. turnPoint must hold a value for signboards 0–3, 5
	/// and 6, because those paths read .Value.
	/// </summary>
	public class dm
	{
		public ExtendFieldManager	extendFieldManager;
		public List< int >		walkPointList;
		public Vector3?			turnPoint;
		public int			extendCharacterId;
		public int			signboardId;
		public int			fieldId;
	}

	/// <summary>
	/// Shared with the interrupt callbacks: _IsQuit and _GoBack read param, and setPosition gates
	/// the quit check.
	/// </summary>
	dm param;
	bool setPosition;

	public CharacterState_ExtendCat( Character chara, CharacterAnimeManager anime )
		: base( chara, anime, CharacterState.ExtendCat, CharacterStateType.Free )
	{
		// _IsQuit is the interrupt condition and _GoBack is the routine that runs when it holds.
		RegisterInterrupt( _IsQuit, _GoBack );
	}

	public override IEnumerator Routine( object param_, bool resumed )
	{
		param = ( dm )param_;

		SetPosition( NormalizePosition( GetPosition() ) );

		int signboardId = param.signboardId;
		int fieldId = param.fieldId;

		// The path stays empty if no branch matches the signboard, field and character
		// combination.
		Vector3[] path = new Vector3[0];
		if ( signboardId == 0 || signboardId == 1 )
		{
			// The walk point is picked from the end of the list, two slots per character. Example:
			// 10 entries and extendCharacterId 1 give index 10-1-2 = 7.
			path = new Vector3[] { param.turnPoint.Value, MapController.GetPositionByMapID( param.walkPointList[ param.walkPointList.Count - 1 - param.extendCharacterId * 2 ] ) - new Vector3( 2.0f, 1.0f, 0.0f ) };
		}
		else if ( signboardId == 2 || signboardId == 3 )
		{
			path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 465 ) + new Vector3( -0.5f, -0.25f, -0.25f ), param.turnPoint.Value, MapController.GetPositionByMapID( param.walkPointList[ param.walkPointList.Count - 1 - param.extendCharacterId * 2 ] ) };
		}
		else if ( signboardId == 5 || signboardId == 6 )
		{
			path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 885 ), GetPositionByMapId( 974 ), param.turnPoint.Value, MapController.GetPositionByMapID( param.walkPointList[ param.walkPointList.Count - 1 - param.extendCharacterId * 2 ] ) };
		}
		else if ( signboardId == 4 && fieldId == 20 )
		{
			switch( param.extendCharacterId )
			{
				case 0:
				{
					path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 375 ), GetPositionByMapId( 375 ) + new Vector3( 0.8f, -0.2f, -0.5f ) };
					break;
				}
				case 1:
				{
					path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 375 ), GetPositionByMapId( 375 ) + new Vector3( -0.1f, 0.5f, 0.5f ) };
					break;
				}
				case 2:
				{
					path = new Vector3[] { GetPositionByMapId( 449 ) + new Vector3( 1, 0.5f, -0.5f ), GetPositionByMapId( 465 ) + new Vector3( -1, 0.5f, 0.5f ) };
					break;
				}
				case 3:
				{
					path = new Vector3[] { GetPositionByMapId( 449 ) + new Vector3( 1, 0.5f, -0.5f ), GetPositionByMapId( 465 ) + new Vector3( 1, -0.5f, -0.5f ) };
					break;
				}
			}
		}
		else if ( signboardId == 4 && fieldId == 21 )
		{
			switch ( param.extendCharacterId )
			{
				case 0:
				{
					path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 885 ), GetPositionByMapId( 885 ) + new Vector3( 0.8f, -0.2f, -1.0f ) };
					break;
				}
				case 1:
				{
					path = new Vector3[] { GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), GetPositionByMapId( 885 ), GetPositionByMapId( 885 ) + new Vector3( -0.5f, 1.0f, 1.0f ) };
					break;
				}
				case 2:
				{
					path = new Vector3[] { GetPositionByMapId( 959 ) + new Vector3( 1, 0.5f, -0.5f ), GetPositionByMapId( 975 ), GetPositionByMapId( 945 ) + new Vector3( 0.75f, 1, -0.5f ) };
					break;
				}
				case 3:
				{
					path = new Vector3[] { GetPositionByMapId( 959 ) + new Vector3( 1, 0.5f, -0.5f ), GetPositionByMapId( 975 ), GetPositionByMapId( 945 ) + new Vector3( -0.5f, 1.5f, -0.5f ) };
					break;
				}
			}

		}
		// Every waypoint is normalized before use, including turnPoint and the map-id positions.
		for ( int i = 0; i < path.Length; i++ )
		{
			path[ i ] = NormalizePosition( path[ i ] );
		}

		if ( ! resumed )
		{
			GotoRunningLiner( path, false, false );
			yield return null;
		}
		else
		{
			// A resumed character is placed at the final waypoint and waits a random 0 to 1
			// second.
			SetPosition( path[ path.Length - 1 ] );
			WaitAsync( Random.value, true );
			yield return null;
		}

		// Set only once the character is in place, so _IsQuit cannot trigger the return trip while
		// it is still approaching.
		setPosition = true;
		// The loop never ends on its own; only the registered interrupt leaves this state.
		while ( true )
		{
			if ( signboardId == 4 && fieldId == 20 )
			{
				// The int overload of Random.Range excludes its upper bound, so the argument here
				// is 5 to 9.
				PlayAnimeAsync( CharaAnime.Hammer, Random.Range( 5, 10 ), false );
				yield return null;
			}
			else if ( signboardId == 4 && fieldId == 21 )
			{
				// The staircase object is looked up by name on each pass so the character faces it
				// before swinging the pickaxe.
				var brokenStaircase = GameObject.Find( "BackGround" ).transform.Find( "BrokenStaircaseBase/BrokenStaircaseSprite" );
				SetLookDirection( brokenStaircase.position );
				PlayAnimeAsync( CharaAnime.PickaxeNoSE, Random.Range( 5, 15 ), false );
				yield return null;
			}
			else
			{
				PlayAnimeAsync( CharaAnime.Kuwa, Random.Range( 5, 15 ), false );
				yield return null;
			}

			PlayAnimeAsync( CharaAnime.FarmCare, false );
			yield return null;
		}
	}

	/// <summary>
	/// Returns false while param or its manager is missing; otherwise true once the character is in
	/// place and the field has extended.
	/// </summary>
	bool _IsQuit()
	{
		if ( param == null || param.extendFieldManager == null )
		{
			return false;
		}

		return setPosition && param.extendFieldManager.HasExtended( param.fieldId );
	}

	/// <summary>
	/// Return trip: a short cheer, then a path that ends at
	/// ExtendFieldManager.m_ExtendCharaCreatePoint. Signboard 4 paths depend on field and character
	/// index, and other signboards start at turnPoint. The character is destroyed when the run
	/// ends.
	/// </summary>
	IEnumerator _GoBack()
	{
		Vector3[] path = new Vector3[ 0 ];
		var signboardId = param.signboardId;
		var fieldId = param.fieldId;

		PlayAnimeAsync( CharaAnime.GladMute, 3, false );
		yield return null;

		if ( signboardId == 4 )
		{
			if ( fieldId == 20 )
			{
				switch ( param.extendCharacterId )
				{
					case 0:
					{
						path = new[] { GetPositionByMapId( 375 ) + new Vector3( -1, -0.5f, -0.5f ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 1:
					{
						path = new[] { GetPositionByMapId( 375 ) + new Vector3( 1, 0.5f, 0.5f ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 2:
					{
						path = new[] { GetPositionByMapId( 465 ) + new Vector3( 0.5f, 0.25f, 0.25f ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 3:
					{
						path = new[] { GetPositionByMapId( 465 ) + new Vector3( -0.5f, -0.25f, -0.25f ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
				}
			}
			else if ( fieldId == 21 )
			{
				switch ( param.extendCharacterId )
				{
					case 0:
					{
						path = new[] { GetPositionByMapId( 885 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 1:
					{
						path = new[] { GetPositionByMapId( 885 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 2:
					{
						path = new[] { GetPositionByMapId( 974 ), GetPositionByMapId( 885 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
					case 3:
					{
						path = new[] { GetPositionByMapId( 974 ), GetPositionByMapId( 885 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
						break;
					}
				}
			}
		}
		else
		{
			switch( signboardId )
			{
				case 0:
				case 1:
				{
					path = new[] { param.turnPoint.Value, ExtendFieldManager.m_ExtendCharaCreatePoint };
					break;
				}
				case 2:
				case 3:
				{
					path = new[] { param.turnPoint.Value, GetPositionByMapId( 465 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
					break;
				}
				case 5:
				case 6:
				{
					path = new[] { param.turnPoint.Value, GetPositionByMapId( 974 ), GetPositionByMapId( 885 ), GetPositionByMapId( 15 ) + new Vector3( -4, -2, -2 ), ExtendFieldManager.m_ExtendCharaCreatePoint };
					break;
				}
			}
		}

		// Waypoints are normalized the same way as on the way in.
		for ( int i = 0; i < path.Length; i++ )
		{
			path[ i ] = NormalizePosition( path[ i ] );
		}
		GotoRunningLiner( path, false, false );
		yield return null;

		character.Destroy();
	}

}
