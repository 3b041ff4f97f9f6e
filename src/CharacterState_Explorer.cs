/*
 * Runs a character through an exploring job. It walks the character to the explorer site, jumps it
 * onto a truck, and repeats cave rounds while the explorer manager reports EXPLORING. It then
 * jumps the character back off and clears IsWorkingCat. Routine drives the sequence and hands each
 * timed segment to the helper coroutines through RunAsyncAndBlockedResume followed by yield return
 * null. The helpers read the explorer and truck fields that Routine assigns first. Every
 * truck-related position is an offset from m_TruckParam relative to the explorer's parent.
 */
using System.Collections;
using TamaExtra.Tools;
using UnityEngine;

public class CharacterState_Explorer : CharacterStateBase
{
	/// <summary>
	/// Assigned from the Routine parameter; _FinishExploring, _IntoCave and _OutOfCave all
	/// dereference it, so they are only started after Routine sets it.
	/// </summary>
	private ExplorerManager		explorer;
	private ExplorerTruck		truck;

	public CharacterState_Explorer( Character chara, CharacterAnimeManager anime )
		: base( chara, anime, CharacterState.Explorer, CharacterStateType.Work )
	{
	}

	public override IEnumerator Routine( object param, bool resumed )
	{
		{
			explorer	= (ExplorerManager)param;
			// The truck component is found through the child named "TruckParent" under the
			// explorer object.
			truck		= explorer.transform.FindChild( "TruckParent" ).GetComponent< ExplorerTruck >();
			var pos = GetPosition();
			// Entry, ride and jump points are offsets from this base. Example: parent at (10,0,0),
			// offset (1,2,0) and entryPoint (0,-1,0) give an entry position of (11,1,0).
			var basePosition		= explorer.transform.parent.position + this.explorer.m_TruckParam.offset;
			var entryPosition		= basePosition + this.explorer.m_TruckParam.entryPoint;
			var ridePosition		= basePosition + this.explorer.m_TruckParam.ridePoint;
			var jumpPosition		= basePosition + this.explorer.m_TruckParam.jumpPoint;

			// Runs before the resumed check, so the truck is set up for fresh and resumed runs
			// alike.
			truck.Setup( character, pos );

			if (resumed )
			{
				if (explorer == null )
				{
					SetPosition( GetPositionByMapId( 194 ) );
				}
			}

			// On a fresh start the character runs to the entry grid, then in a straight line to
			// the exact entry position; a resumed run is placed there directly.
			if ( !resumed )
			{
				GotoRunning(this.explorer.m_EntryGrid, false );
				yield return null;

				GotoRunningLiner( entryPosition, false, true );
				yield return null;
			}
			else
			{
				SetNormalizePosition( entryPosition );
			}

			SetNormalizePosition( entryPosition );

			// If exploring has already stopped on a fresh start, the truck is skipped and the
			// character goes straight to the finishing sequence.
			if ( !resumed && this.explorer.m_ExplorerState != ExplorerManager.ExplorerState.EXPLORING )
			{
				RunAsyncAndBlockedResume( _FinishExploring( entryPosition ) );
				yield break;
			}

			// The shadow stays hidden while the character rides; it is shown again by the return
			// jump below or by _FinishExploring.
			this.animeManager.SetActiveShadow( false );

			this.SetLookDirection( ridePosition );
			this.PlayJumpMotionAsync( jumpPosition, 10.4f, 0.8f );

			yield return null;
			// Each pass is one round: snap to the ride position, ride into the cave, wait
			// truck.roundTime seconds, then ride out.
			while ( this.explorer.m_ExplorerState == ExplorerManager.ExplorerState.EXPLORING )
			{
				this.SetPosition( ridePosition );

				this.RunAsyncAndBlockedResume( this._IntoCave() );
				yield return null;

				float t = 0;
				float time = this.truck.roundTime;
				while ( t < time )
				{
					// Checked every frame of the wait, so a state change ends the job within one
					// frame, resetting the truck and clearing IsWorkingCat via _FinishExploring.
					if ( this.explorer.m_ExplorerState != ExplorerManager.ExplorerState.EXPLORING )
					{
						this.RunAsyncAndBlockedResume( this._FinishExploring( entryPosition ) );
						yield break;
					}

					t += Time.deltaTime;
					yield return null;
				}

				this.RunAsyncAndBlockedResume( this._OutOfCave() );
				yield return null;
				
				// The sandbag is hidden after each completed round.
				this.truck.SetActiveSandbag( false );
			}

			if ( this.explorer.m_ExplorerState != ExplorerManager.ExplorerState.EXPLORING )
			{
				this.truck.ResetParam();
			}

			this.SetLookDirection( entryPosition );

			pos = this.GetPosition();
			// truck.charaOffset is added so the return jump starts from the character's offset on
			// the truck.
			this.SetPosition( pos + this.truck.charaOffset );

			this.PlayJumpMotionAsync( entryPosition, DEFAULT_JUMP_SPEED, 1.2f );
			yield return null;

			this.animeManager.SetActiveShadow( true );

			this.PlayAnimeAsync( CharaAnime.Glad, 2, false );
			yield return null;

			this.GotoRunning( this.explorer.m_EntryGrid, false );
			yield return null;

			// Both exit paths end by clearing IsWorkingCat.
			this.explorer.IsWorkingCat = false;
			yield break;
		}
	}

	/// <summary>
	/// Early-exit sequence: undoes the truck state and the ride rotation, places the character at
	/// the given position, shows the shadow, cheers and runs back to the entry grid.
	/// </summary>
	private IEnumerator _FinishExploring( Vector3 pos )
	{
		this.truck.ResetParam();
		this.SetLookDirection( pos );
		this.SetRotate( 0 );
		this.SetPosition( pos );
		this.animeManager.SetActiveShadow( true );

		this.PlayAnimeAsync( CharaAnime.Glad, 2, false );
		yield return null;

		this.GotoRunning( this.explorer.m_EntryGrid, false );
		yield return null;

		this.explorer.IsWorkingCat = false;
	}

	/// <summary>
	/// Moves truck and character together. During the first half of truck.truckSpeed seconds, the
	/// truck moves from startPoint to middlePoint. During the rest, it moves from middlePoint to
	/// targetPoint. The character moves by the same displacement as the truck.
	/// </summary>
	private IEnumerator _IntoCave()
	{
		var pos = this.GetPosition();

		this.PlayLoop( CharaAnime.TruckBegin );
		this.truck.PlayIntoCaveAnimation();

		float t = 0.0f;
		float time = truck.truckSpeed;

		var diff = truck.middlePoint - truck.startPoint;

		// Example: truckSpeed 4 and t 1 give a lerp fraction of 1/(4/2) = 0.5.
		while ( t < time / 2 )
		{
			t += Time.deltaTime;
			truck.transform.localPosition = Vector3.Lerp( truck.startPoint, truck.middlePoint, t / ( time / 2 ) );
			this.SetPosition( Vector3.Lerp( pos, diff + pos, t / ( time / 2 ) ) );
			// LerpAngle clamps its fraction to 0..1, so a coefficient of 2 reaches charaMaxRotate
			// a quarter of the way into the ride, then holds it.
			this.SetRotate( Mathf.LerpAngle( 0, truck.charaMaxRotate, t / ( time / 2 ) * truck.charaRotateCoefficient ) );

			yield return null;
		}

		// The character's position is re-read so the second leg starts from where the first leg
		// left it.
		pos = this.GetPosition();

		diff = truck.targetPoint - truck.middlePoint;

		while ( t < time )
		{
			t += Time.deltaTime;

			truck.transform.localPosition = Vector3.Lerp( truck.middlePoint, truck.targetPoint, t / time );
			this.SetPosition( Vector3.Lerp( pos, diff + pos, t / time * truck.charaRotateCoefficient ) );

			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Reverse of _IntoCave. It plays the explorer's default Animation clip, waits 2 seconds, and
	/// then brings truck and character back from targetPoint through middlePoint to startPoint.
	/// Finally it plays the throw.
	/// </summary>
	private IEnumerator _OutOfCave()
	{
		explorer.transform.GetComponent< Animation >().Play( explorer.GetComponent< Animation >().clip.name );
		yield return new WaitForSeconds( 2.0f );

		var pos = this.GetPosition();
		// This uses m_TruckParam.middlePoint from the explorer, not truck.middlePoint, as a
		// one-off shift of the character.
		this.SetPosition( pos + this.explorer.m_TruckParam.middlePoint );

		pos = this.GetPosition();

		this.PlayLoop( CharaAnime.TruckEnd );
		this.truck.PlayOutOfCaveAnimation();

		float t = 0.0f;
		float speed = truck.truckSpeed;

		var diff = truck.middlePoint - truck.targetPoint;

		while ( t < speed / 2 )
		{
			t += Time.deltaTime;
			truck.transform.localPosition = Vector3.Lerp( truck.targetPoint, truck.middlePoint, t / ( speed / 2 ) );
			this.SetPosition( Vector3.Lerp( pos, diff + pos, t / ( speed / 2 ) ) );
			this.SetRotate( Mathf.LerpAngle( truck.charaMaxRotate, 0, t / ( speed / 2 ) * truck.charaRotateCoefficient ) );

			yield return null;
		}

		this.SetPosition( pos + this.explorer.m_TruckParam.throwPoint );

		pos = this.GetPosition();

		// The "_Off" variant of the same clip name is played between the two legs.
		explorer.transform.GetComponent< Animation >().Play( explorer.GetComponent< Animation >().clip.name + "_Off" );
		yield return null;

		diff = truck.startPoint - truck.middlePoint;

		while ( t < speed )
		{
			t += Time.deltaTime;

			truck.transform.localPosition = Vector3.Lerp( truck.middlePoint, truck.startPoint, t / speed );
			this.SetPosition( Vector3.Lerp( pos, diff + pos, t / speed * truck.charaRotateCoefficient ) );

			yield return null;
		}

		this.SetRotate( 0 );

		this.PlayAnimeAsync( CharaAnime.TruckThrow, false );
		this.truck.PlayThrowSandbagAnimation();

		yield return null;

		// The explorer's sandbag animation is only started if exploring is still in progress.
		if ( this.explorer.m_ExplorerState == ExplorerManager.ExplorerState.EXPLORING )
		{
			this.explorer.PlaySandbagAnimation( true );
		}
		yield return null;
	}

	/// <summary>
	/// Builds a quadratic curve whose control point is raised jumpHeight above the higher end.
	/// Example: from y 0 to y 2 with height 3.4, the control point sits at y 5.4.
	/// </summary>
	private void PlayJumpWithScoopMotionAsync( Vector3 toPosition, float moveSpeed = 7.2f, float jumpHeight = 3.4f )
	{
		var fromPosition = GetPosition();
		var middlePosition = ( fromPosition + toPosition ) * 0.5f;
		middlePosition.y = Mathf.Max( fromPosition.y, toPosition.y ) + jumpHeight;
		RunAsyncAndBlockedResume( _PlayJumpMotion( fromPosition, middlePosition, toPosition, moveSpeed ) );
	}

	private IEnumerator _PlayJumpMotion( Vector3 fromPosition, Vector3 middlePosition, Vector3 toPosition, float moveSpeed )
	{
		Bezier2 path		= new Bezier2( fromPosition, middlePosition, toPosition );
		CharaAnime beginAnime	= CharaAnime.Jump1;
		CharaAnime middleAnime	= CharaAnime.JumpWithScoop2;
		CharaAnime endAnime	= CharaAnime.Jump3;

		PlayAnimeAsync( beginAnime, false );
		yield return null;

		animeManager.PlayLoop( middleAnime, false );

		// The duration is the curve length divided by speed; a length of 7.2 at 7.2 takes 1
		// second.
		float time		= path.GetLength() / moveSpeed;
		float invTime	= 1.0f / time;
		float t			= 0;

		var shadowTransform	= animeManager.shadow.transform;
		var sprite			= shadowTransform.GetComponent< exSprite >();
		var shadowActived	= shadowTransform.gameObject.activeSelf;
		var beginShadowActived	= shadowActived;

		var beginShadow = character.transform.position + DEFAULT_SHADOW_LOCALPOSITION;
		var endShadow	= beginShadow + toPosition - fromPosition;

		// The shadow fades out over the first 20 percent of the jump and fades in over the last 20
		// percent. At fraction 0.1 the alpha is 0.5, and at 0.9 it is (0.9-1+0.2)/0.2 = 0.5.
		// Between those points it is hidden.
		float r = 0.2f;
		while ( t < time )
		{
			float a = Mathf.Clamp01( t * invTime );
			bool active = false;
			if ( a < r )
			{
				active = true;
				sprite.color = new Color( 1, 1, 1, 1 - a / r );
			}
			else if( a > 1-r )
			{
				active = true;
				sprite.color = new Color( 1, 1, 1, (a-1+r) / r );
			}
			else
			{
				active = false;
			}
			// Visibility is only toggled if the shadow was active when the jump began, so a hidden
			// shadow stays hidden.
			if( beginShadowActived && shadowActived != active )
			{
				shadowActived = active;
				shadowTransform.gameObject.SetActive( active );
			}

			shadowTransform.position = Vector3.Lerp( beginShadow, endShadow, a );
			SetPosition( path.GetPointAtTime( a ) );
			t += Time.deltaTime;

			yield return null;
		}

		// Colour, shadow offset and position are restored exactly, since the last frame's fraction
		// may stop short of 1.
		sprite.color = new Color( 1, 1, 1, 1 );
		shadowTransform.localPosition = DEFAULT_SHADOW_LOCALPOSITION;
		SetPosition( toPosition );

		PlayAnimeAsync( endAnime, false );
		yield return null;
	}

}
