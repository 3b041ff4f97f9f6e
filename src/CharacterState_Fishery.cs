/*
 * Takes one character through a boat fishing outing: run in along a route, queue at a wait point,
 * jump aboard, ride, play random poses through the fishing, landing and result phases, then jump
 * off and run back out. Each phase advances by polling FisheryManager.sInstance.m_FisheryState
 * each frame, plus the boat's shared wait counter, which every cat raises with AddWaitCatCount.
 * Boat points are rebuilt from the boat's "Boat" child several times because the boat moves.
 * _SetPositionByBoat runs as a separate coroutine on the character and pins it to the boat plus
 * the current pose offset. isAction records whether a pose started by _PlayActionMotion still
 * needs _StopActionMotion. When resumed, the approach, queue, boarding and fishing blocks are
 * skipped and the character is snapped onto the boat.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//================================================================================
  //================================================================================
  public class CharacterState_Fishery : CharacterStateBase
  {

    // ここから下
    FisheryBoat.CompleteRouteParam fishery;

    /// <summary>
    /// The pose currently playing. _SetPositionByBoat adds its offset to the boat position, and it
    /// is null until the first pose starts.
    /// </summary>
    FisheryBoat.CharaAnimeData currentAnimeData;
    /// <summary>
    /// True while a pose started with _PlayActionMotion still needs ending. _StopActionMotion
    /// clears it.
    /// </summary>
    bool isAction = false;

    //--------------------------------------------------------------------------------
    public CharacterState_Fishery( Character chara, CharacterAnimeManager anime ) :
      base( chara, anime, CharacterState.Fishery, CharacterStateType.Work ){
    }
    //--------------------------------------------------------------------------------
    public override System.Collections.IEnumerator Routine( object param, bool resumed ){
      fishery = (FisheryBoat.CompleteRouteParam)param;

      FisheryBoat boat = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>();

      // This cat's place in line. It offsets the entry grid and indexes m_WaitPoint.
      int number = fishery.number;

      Vector3 pos = GetPosition();

      // All shore route points are offsets from this base, taken from the manager's parent
      // position plus fishery.offset.
      Vector3 basePosition = FisheryManager.sInstance.transform.parent.position + fishery.offset;
      Vector3 entryPosition = basePosition + fishery.entryPoint;
      List<Vector3> middlePosition = new List<Vector3>();
      foreach (var position in fishery.middlePoint) {
        middlePosition.Add(basePosition + position);
      }
      Vector3 lastPosition = basePosition + fishery.lastPoint;

      // Boat points are offsets from the boat's position at this moment. Later phases recompute
      // them because the boat moves.
      Vector3 boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
      Vector3 boatLandingPosition = boatBasePosition + fishery.boatLandingPoint;
      List<FisheryBoat.PointData> boatMiddlePosition = new List<FisheryBoat.PointData>();
      foreach (var position in fishery.boatMiddlePoint) {
        // Only Point is made absolute; the anime and isStep flags are copied unchanged.
        boatMiddlePosition.Add(new FisheryBoat.PointData(boatBasePosition + position.Point, position.anime, position.isStep));
      }
      List<FisheryBoat.PointData> boatReturnPosition = new List<FisheryBoat.PointData>();
      foreach (var position in fishery.boatReturnPoint) {
        boatReturnPosition.Add(new FisheryBoat.PointData(boatBasePosition + position.Point, position.anime, position.isStep));
      }
      Vector3 boatActionPosition = boatBasePosition + fishery.boatActionPoint;
      var actionAnime = fishery.actionAnime;
      var resultAnimeList = fishery.resultAnime;
      var jumpMoveSpeed = fishery.jumpMoveSpeed;

      if (!resumed) {    
        // Each cat starts at the entry grid plus its number, so cats start on different grids.
        SetPosition(MapController.GetCharaWalkPositionByMapID(FisheryManager.sInstance.m_EntryGrid + number));
        yield return null;

        GotoRunningLiner(entryPosition, true);
        yield return null;
        foreach (var position in middlePosition) {
          GotoRunningLiner(position, true);
          yield return null;
        }
      }

      // 入口
      if( !resumed ){
        // Go to this cat's own wait slot first. waitIndex remembers which slot it is standing in.
        GotoRunningLiner(FisheryManager.sInstance.m_WaitPoint[number] + basePosition, true);
        int waitIndex = number;
        yield return null;
        
        animeManager.PlayLoop(CharaAnime.Wait, false);
        WaitForSecond(0.1f);
        yield return null;

        float outTimeCount = 0;
        const float TimeOut = 30;
        // The current slot is number minus the shared wait count. Example: number 3 with count 1
        // stands at slot 2, moves to slot 1 when the count becomes 2, and leaves the loop at count
        // 3. After 30 seconds of accumulated deltaTime it leaves anyway.
        while (number - boat.GetWaitCatCount() > 0 ){
          outTimeCount += Time.deltaTime;
          if (outTimeCount >= TimeOut) {
            break;
          }

          if (waitIndex != number - boat.GetWaitCatCount()) {
            waitIndex = number - boat.GetWaitCatCount();
            GotoRunningLiner(FisheryManager.sInstance.m_WaitPoint[waitIndex] + basePosition, true);
            yield return null;

            animeManager.PlayLoop(CharaAnime.Wait, false);
            WaitForSecond(0.1f);
            yield return null;
          }

          yield return null;
        }

        GotoRunningLiner(lastPosition, true);
        yield return null;
        
        // Raises the shared count that the loop above compares against, so cats with higher
        // numbers move up one slot.
        boat.AddWaitCatCount();

        SetPosition(lastPosition);
      }

      //船に乗る
      if( !resumed ){
        // The shadow stays off while aboard and is turned back on after jumping ashore.
        animeManager.SetActiveShadow(false);
        SetLookDirection(boatLandingPosition);
        PlayJumpMotionAsync(boatLandingPosition, jumpMoveSpeed);
        yield return null;

        // Walks or jumps through the boat's middle points; see _MoveRoute for how each point is
        // handled.
        RunAsyncAndBlockedResume(_MoveRoute(boatMiddlePosition));
        yield return null;

        GotoRunningLiner(boatActionPosition, true);
        yield return null;

        // Paired with TakeRidingCat after this cat gets off the boat.
        boat.AddRidingCat();

        character.PlayLoopAnime(CharaAnime.Wait);
        yield return null;
      }
      // 釣り中
      if( !resumed ){
        // While RIDING, the cat is re-pinned to the boat's action point each frame so it moves
        // with the boat.
        while (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.RIDING){
          Vector3 _boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
          boatActionPosition = _boatBasePosition + fishery.boatActionPoint;

          SetPosition(boatActionPosition);
          yield return null;
        }

        character.PlayLoopAnime(CharaAnime.Wait);
        yield return null;
      }

      if( !resumed ){
        // The pin coroutine ends by itself once the state leaves LANDING, FINISH, FISHING and
        // RESULT.
        character.StartCoroutine(_SetPositionByBoat());
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1.
        var anime = actionAnime[UnityEngine.Random.Range(0, actionAnime.Count)];
        currentAnimeData = anime;
        RunAsyncAndBlockedResume(_PlayActionMotion(anime));
        isAction = true;
        yield return null;

        while (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.FISHING) {
          yield return null;
        }
      }

      // Ends whichever pose is still running before the later phases start their own.
      if (isAction) {
        RunAsyncAndBlockedResume(_StopActionMotion(currentAnimeData));
        isAction = false;
        yield return null;
      }

      yield return null;

      // The pin coroutine does not cover OUTFISHING, so the cat is pinned once here and then
      // waits.
      if (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.OUTFISHING) {
        boatActionPosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset + fishery.boatActionPoint;
        SetPosition(boatActionPosition);
        yield return null;
      }

      while (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.OUTFISHING) {
        WaitForSecond(0.5f);
        yield return null;
      }

      // リザルト前
      if (resumed) {
        Vector3 _boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
        boatActionPosition = _boatBasePosition + fishery.boatActionPoint;

        SetPosition(boatActionPosition);
      }

      // 出す
      character.StartCoroutine(_SetPositionByBoat());

      var landingAnime = actionAnime[UnityEngine.Random.Range(0, actionAnime.Count)];
      currentAnimeData = landingAnime;
      RunAsyncAndBlockedResume(_PlayActionMotion(landingAnime));
      isAction = true;
      float diffTime = 0;
      // Random.Range with float arguments can return either bound, so a pose lasts between
      // minActionTime and maxActionTime.
      float waitTime = UnityEngine.Random.Range(landingAnime.minActionTime, landingAnime.maxActionTime);
      while (FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.LANDING
        || FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.FINISH) {
        diffTime += Time.deltaTime;
        // When the timer runs out, a new random pose is drawn. If its anime is the same, the
        // current pose keeps playing and only the timer restarts, with the old waitTime.
        if (diffTime >= waitTime) {
          var next = actionAnime[UnityEngine.Random.Range(0, actionAnime.Count)];
          if (landingAnime.anime != next.anime) {
            RunAsyncAndBlockedResume(_StopActionMotion(landingAnime));
            yield return null;

            landingAnime = next;
            currentAnimeData = landingAnime;
            waitTime = UnityEngine.Random.Range(landingAnime.minActionTime, landingAnime.maxActionTime);
            RunAsyncAndBlockedResume(_PlayActionMotion(landingAnime));
          }
          diffTime = 0;
          isAction = true;
        }

        yield return null;
      }

      // The landing pose is stopped before a result pose is chosen.
      if (isAction) {
        RunAsyncAndBlockedResume(_StopActionMotion(landingAnime));
        isAction = false;
        yield return null;
      }

      var resultAnime = resultAnimeList[UnityEngine.Random.Range(0, resultAnimeList.Count)];
      currentAnimeData = resultAnime;

      RunAsyncAndBlockedResume(_PlayActionMotion(resultAnime));
      diffTime = 0;
      waitTime = UnityEngine.Random.Range(resultAnime.minActionTime, resultAnime.maxActionTime);
      // During RESULT, poses cycle the same way as in the landing loop.
      while(FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.RESULT) {
        diffTime += Time.deltaTime;
        if (diffTime >= waitTime) {
          var next = resultAnimeList[UnityEngine.Random.Range(0, resultAnimeList.Count)];

          if (resultAnime.anime != next.anime) {
            RunAsyncAndBlockedResume(_StopActionMotion(resultAnime));
            yield return null;

            resultAnime = next;
            currentAnimeData = resultAnime;
            waitTime = UnityEngine.Random.Range(resultAnime.minActionTime, resultAnime.maxActionTime);
            RunAsyncAndBlockedResume(_PlayActionMotion(resultAnime));
          }
          diffTime = 0;
          isAction = true;
        }

        yield return null;
      }

      float onBoatTime = 0;
      const float onBoatTimeOut = 30;
      // Waits until m_NeedCat - 1 - (number + wait count) is zero or less, or until 30 seconds
      // pass. Example: m_NeedCat 4, number 1, count 2 gives 4-1-3 = 0, so the cat continues at
      // once.
      while (boat.m_NeedCat - 1 - (number + boat.GetWaitCatCount()) > 0) {
        onBoatTime += Time.deltaTime;
        if (onBoatTime >= onBoatTimeOut) {
          break;
        }

        yield return null;
      }

      if (isAction) {
        RunAsyncAndBlockedResume(_StopActionMotion(resultAnime));
        isAction = false;
        yield return null;
      }

      // 降りる
      boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
      boatActionPosition = boatBasePosition + fishery.boatActionPoint;
      SetPosition(boatActionPosition);

      character.PlayLoopAnime(CharaAnime.Wait);
      WaitForSecond(0.5f);
      yield return null;

      // On resume, the landing and return points are rebuilt from the boat's current position
      // before the cat walks off.
      if (resumed) {
        boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
        boatLandingPosition = boatBasePosition + fishery.boatLandingPoint;
        boatReturnPosition.Clear();
        foreach (var position in fishery.boatReturnPoint) {
          boatReturnPosition.Add(new FisheryBoat.PointData(boatBasePosition + position.Point, position.anime, position.isStep));
        }
      }

      RunAsyncAndBlockedResume(_MoveRoute(boatReturnPosition));
      yield return null;

      // Each cat raises the shared count again as it leaves, which changes the check in the loop
      // above for the cats still aboard.
      boat.AddWaitCatCount();

      GotoRunningLiner(boatLandingPosition, true);
      yield return null;

      SetLookDirection(lastPosition);
      PlayJumpMotionAsync(lastPosition, jumpMoveSpeed);
      yield return null;

      animeManager.SetActiveShadow(true);
      SetPosition(lastPosition);

      // Undoes the AddRidingCat made when boarding.
      boat.TakeRidingCat();

      yield return null;
      // The shore middle points are walked in reverse order back toward the entry point.
      for (int i = middlePosition.Count - 1; i >= 0; i--) {
        GotoRunningLiner(middlePosition[i], true);
        yield return null;
      }

      GotoRunningLiner(entryPosition, true);
      yield return null;

      // The cat exits at the base entry grid, not the grid offset by number that it entered from.
      GotoRunning(FisheryManager.sInstance.m_EntryGrid,false);
      yield return null;

      yield break;
    }

    /// <summary>
    /// Visits each point in order with one yield per point. JUMP points turn the cat and jump at
    /// DEFAULT_JUMP_SPEED. Any other anime runs to the point, and two isStep points in a row use
    /// the NoDirection variant. A null or empty list does nothing.
    /// </summary>
    IEnumerator _MoveRoute(List<FisheryBoat.PointData> routeData) {
      if (routeData != null && routeData.Count > 0) {
        FisheryBoat.PointData _position = null;
        foreach (var position in routeData) {
          switch (position.anime) {
            case FisheryBoat.AnimState.JUMP:
              SetLookDirection(position.Point);
              PlayJumpMotionAsync(position.Point, DEFAULT_JUMP_SPEED);
              break;
            case FisheryBoat.AnimState.WALK:
            default:
              if (_position != null && _position.isStep && position.isStep) {
                GotoRunningLinerNoDirection(position.Point, true, false, true);
              }
              else {
                GotoRunningLiner(position.Point, true);
              }
              break;
          }

          _position = position;

          yield return null;
        }
      }
    }

    /// <summary>
    /// Sets facing from isLookBack and isLookLeft, then starts the pose's looping anime. The
    /// sitting kinds hide the shadow and play Sitdown2 first. SLEEP restores the shadow and plays
    /// SleepBegin first.
    /// </summary>
    IEnumerator _PlayActionMotion(FisheryBoat.CharaAnimeData data) {
      if (data.isLookBack) {
        character.SetBack();
      }
      else {
        character.SetFront();
      }

      if (data.isLookLeft) {
        character.SetLeft();
      }
      else {
        character.SetRight();
      }

      float waitTime = UnityEngine.Random.Range(data.minActionTime, data.maxActionTime);
      switch(data.anime) {
        case FisheryBoat.ActionType.WAIT:
          animeManager.PlayLoop( CharaAnime.Wait, false );
          yield return null;
          break;
        case FisheryBoat.ActionType.SIT:
          HideShadow();
          PlayAnimeAndWaitTime(CharaAnime.Sitdown2);
          yield return null;
          animeManager.PlayLoop(CharaAnime.Sit2, false);
          yield return null;
          break;
        case FisheryBoat.ActionType.SLEEP:
          RestoreShadow();
          PlayAnimeAsync(CharaAnime.SleepBegin);
          yield return null;
          animeManager.PlayLoop( CharaAnime.Sleeping, false );
          yield return null;
          break;
        case FisheryBoat.ActionType.GLAD:
          animeManager.PlayLoop( CharaAnime.GladMute2, false );
          yield return null;
          break;
        case FisheryBoat.ActionType.SITSHAKE:
          HideShadow();
          PlayAnimeAndWaitTime(CharaAnime.Sitdown2);
          yield return null;
          animeManager.PlayLoop(CharaAnime.SitShake, false);
          yield return null;
          break;
        case FisheryBoat.ActionType.DRUMNOTOOL:
          animeManager.PlayLoop( CharaAnime.DrumNoTool, false );
          yield return null;
          break;
        case FisheryBoat.ActionType.SITSIDESHAKE:
          HideShadow();
          PlayAnimeAndWaitTime(CharaAnime.Sitdown2);
          yield return null;
          animeManager.PlayLoop(CharaAnime.SitSide_ShakeHand, false);
          yield return null;
          break;
        case FisheryBoat.ActionType.SING:
          animeManager.PlayLoop(CharaAnime.Sing, false);
          yield return null;
          break;
      }
    }

    /// <summary>
    /// Clears isAction and then plays the exit for the pose. The sitting kinds play Situp2 and
    /// restore the shadow, SLEEP plays SleepEnd, and the other kinds need no exit.
    /// </summary>
    IEnumerator _StopActionMotion(FisheryBoat.CharaAnimeData data) {
      isAction = false;

      switch (data.anime) {
        case FisheryBoat.ActionType.SIT:
        case FisheryBoat.ActionType.SITSHAKE:
        case FisheryBoat.ActionType.SITSIDESHAKE:
          PlayAnimeAndWaitTime(CharaAnime.Situp2);
          yield return null;

          RestoreShadow();
          break;
        case FisheryBoat.ActionType.SLEEP:
          PlayAnimeAsync(CharaAnime.SleepEnd);
          yield return null;
          break;
      }
    }

    /// <summary>
    /// Runs while the state is LANDING, FINISH, FISHING or RESULT. Each frame it places the cat at
    /// the boat's current action point plus the offset of the pose in currentAnimeData.
    /// </summary>
    IEnumerator _SetPositionByBoat() {
      while(FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.LANDING
        || FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.FINISH
        || FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.FISHING
        || FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.RESULT) {
        Vector3 animOffset = Vector3.zero;
        if (currentAnimeData != null) {
          animOffset = currentAnimeData.offset;
        }

        Vector3 _boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + fishery.boatOffset;
        Vector3 boatActionPosition = _boatBasePosition + fishery.boatActionPoint + animOffset;

        SetPosition(boatActionPosition);
        yield return null;
      }
    }
  }
