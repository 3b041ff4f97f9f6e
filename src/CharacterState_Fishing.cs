/*
 * Takes a character to a pier point, waits for its turn, then fishes by reacting to flags that the
 * pier side sets through the public methods. Routine polls those flags each frame: StartFight
 * begins the struggle, Pull plays a tug, CatchFish or EscapeFish ends the struggle, StartCatchFish
 * and CatchFishComplete drive the landing, and NotifyCloseResultUI ends the result pose. Rod.Mode
 * and FixedBend change at each phase. The cat then walks its route back and releases the point.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//================================================================================
  //================================================================================
  public class CharacterState_Fishing : CharacterStateBase
  {
    /// <summary>
    /// Set from outside before Routine runs; Routine changes its Mode and FixedBend.
    /// </summary>
    public FishingRod Rod;

    bool finish;
    /// <summary>
    /// Set by the public notify methods and polled by Routine.
    /// </summary>
    bool catchFish, pull, finishPull, fight, catchFishStart, catchFishComplete, closeResultUI;
    float catchFishTime;
    CatState catState;
    //--------------------------------------------------------------------------------
    public CharacterState_Fishing( Character chara, CharacterAnimeManager anime ) : 
      base( chara, anime, CharacterState.TreeDestroy, CharacterStateType.Work ){
    }
    //--------------------------------------------------------------------------------
    public override System.Collections.IEnumerator Routine( object param, bool resumed ){
      catState = CatState.OnTheWay;
      // All flags are reset so values from an earlier run do not carry over.
      finish = catchFish = pull = finishPull = fight = catchFishStart = catchFishComplete = closeResultUI = false;
      var point = (Pier.Position)param;
      GotoRunning( point.EntryGrid, false );
      yield return null;
      GotoRunningLiner( point.Routes, false, true );
      yield return null;
      catState = CatState.Waiting;
      character.SetFront();
      animeManager.PlayLoop(CharaAnime.Wait,false);
      // The pier is told the cat has arrived, and the camera follows the pier's circle while it
      // waits.
      point.Pier.NotifyArrival( point, character );
      GameCamera.StartTrackingWithDetail( point.Pier.Circle.transform, new Vector2(4,1), 10f, 6.5f );
      // Only StartFishing moves catState on from Waiting.
      while( catState == CatState.Waiting ){
        yield return null;
      }
      point.Pier.NotifyPreStartFishingFromCat( character, point );
      PlayAnimeAsync( CharaAnime.FishingStart, false );
      yield return null;

      Rod.Mode = FishingRod.MODE.Fixed;
      Rod.FixedBend = 0;
      point.Pier.NotifyStartFishingFromCat( character, point );
      animeManager.PlayLoop( CharaAnime.Fishing, false );
      while( !finish && !fight ) yield return null;
      // fight is true only if StartFight came before finish. Each Pull plays FishingCatch once;
      // its callback sets finishPull, which returns the cat to the FishingCatching loop.
      if( fight ){
        Rod.Mode = FishingRod.MODE.SyncLineLength;
        animeManager.PlayLoop( CharaAnime.FishingCatching, false );
        while( fight && !finish ){
          if( pull ){
            animeManager.Play( CharaAnime.FishingCatch, ()=>{ finishPull = true; } );
            pull = false;
          }
          if( finishPull ){
            animeManager.PlayLoop( CharaAnime.FishingCatching, false );
            finishPull = false;
          }
          yield return null;
        }
        Rod.Mode = FishingRod.MODE.SyncTransform;
      }
      // catchFish is set only by CatchFish. EscapeFish ends the struggle without it, which leads
      // to the failure anime.
      if( catchFish ){
        Rod.Mode = FishingRod.MODE.SyncObjectAnimation;
        PlayAnimeAsync( CharaAnime.FishingCatch, false );
        yield return null;
        // Jumps to the last frame so the catch pose is held.
        animeManager.SetFrame( CharaAnime.FishingCatch, animeManager.GetFrameCount( CharaAnime.FishingCatch )-1 );
        while( !catchFishStart ) yield return null;
        Rod.Mode = FishingRod.MODE.Fixed;
        float bend = Rod.GetBend();
        Rod.FixedBend = bend;
        float beginTime = catchFishTime;
        // The bend drops to zero at a steady rate over catchFishTime seconds. Example: bend 0.6
        // over 2 seconds gives 0.3 per second. A time of 0 with a positive bend gives an infinite
        // speed, so the bend drops to 0 on the first frame.
        float speed = bend / beginTime;
        while( !catchFishComplete ){
          if( bend > 0 ){
            bend = Mathf.Max( 0, bend - Time.deltaTime * speed );
            Rod.FixedBend = bend;
          }
          yield return null;
        }
        Rod.Mode = FishingRod.MODE.Fixed;
        Rod.FixedBend  = 0;
        PlayAnimeAsync( CharaAnime.FishingSuccess, false );
        yield return null;
        animeManager.PlayLoop( CharaAnime.FishingSuccessWait, false );
        while( !closeResultUI ) yield return null;
      }else{
        PlayAnimeAsync( CharaAnime.FishingFailed, false );
        yield return null;
      }
      point.Pier.NotifyEndFishingFromCat( character, point );
      if( catchFish ){
        PlayAnimeAsync( CharaAnime.Glad, 2, false );
        yield return null;
      }

      // Routes are reversed in place on the shared Pier.Position for the way back, and restored
      // afterwards.
      Array.Reverse( point.Routes );
      GotoRunningLiner( point.Routes, false, true );
      yield return null;
      Array.Reverse( point.Routes );
      // The final stop is 2 units left of the entry grid's position.
      GotoRunningLiner( MapController.GetPositionByMapID( point.EntryGrid )+new Vector3(-2,0,0), false, true );
      yield return null;
      point.Pier.ReleasePoint( point );
    }
    //--------------------------------------------------------------------------------
    public void StartFishing(){
      catState = CatState.StartFishing;
    }
    //--------------------------------------------------------------------------------
    public bool IsFishing(){
      return catState == CatState.StartFishing;
    }
    //--------------------------------------------------------------------------------
    public bool IsWaiting(){
      return catState == CatState.Waiting;
    }
    //--------------------------------------------------------------------------------
    public void NotifyCloseResultUI(){
      closeResultUI = true;
    }
    //--------------------------------------------------------------------------------
    public void StartCatchFish( float time ){
      catchFishStart = true;
      catchFishTime  = time;
    }
    //--------------------------------------------------------------------------------
    public void CatchFishComplete(){
      catchFishComplete = true;
    }
    //--------------------------------------------------------------------------------
    public void StartFight(){
      fight = true;
    }
    //--------------------------------------------------------------------------------
    public void Pull(){
      // Clearing finishPull means a tug requested here is not immediately followed by a return to
      // the catching loop from an earlier tug's flag.
      finishPull = false;
      pull = true;
    }
    //--------------------------------------------------------------------------------
    public float GetPullTime(){
      // Length of FishingCatch, the same anime that each Pull plays.
      return animeManager.GetAnimeLength( CharaAnime.FishingCatch );
    }
    //--------------------------------------------------------------------------------
    public void CatchFish(){
      catchFish = true;
      finish    = true;
    }
    //--------------------------------------------------------------------------------
    public void EscapeFish(){
      finish    = true;
    }
    //--------------------------------------------------------------------------------
    public UnityEngine.Vector3 GetCatchupPosition(){
      // The offset's x is mirrored by the direction the character faces.
      var position = Character.IsLeft(character.Direction) ? new Vector3(-0.65f,1.3f,-1.0f) : new Vector3(0.65f,1.3f,-1.0f);
      return character.transform.position+position;
    }
    //--------------------------------------------------------------------------------
    enum CatState{
      OnTheWay,
      Waiting,
      StartFishing,
    }
  }
