/*
 * Drives a character that repairs the fishery's boat in use. It runs from the entry grid along the
 * fishery's route, jumps aboard, and moves between the boat's action points hammering until the
 * fishery reports the repair done. It then walks the same route back in reverse. Route points are
 * offsets from the fishery's parent position, and boat points are offsets from the live "Boat"
 * child, so the point being worked at is recomputed each frame as the boat moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterState_BoatRepair : CharacterStateBase
{
	/**
	 * Private Members.
	 */
    FisheryManager fishery;

	/**
	 * Constractor.
	 */
	public CharacterState_BoatRepair(Character chara, CharacterAnimeManager anime)
	:base(chara, anime, CharacterState.BoatRepair, CharacterStateType.Work)
	{
	}

	public override IEnumerator Routine(object param, bool resumed)
	{
        // The parameter must be the FisheryManager whose route is used; the cast throws for
        // anything else.
        fishery = (FisheryManager)param;
        FisheryBoat.RepairRouteParam boatParam = FisheryController.sInstance.GetUsingBoatObject().GetComponent<FisheryBoat>().RepairRoute;

		//----------------------------------
		// 入り口から移動


		Vector3 pos = GetPosition();

        Vector3 basePosition = fishery.transform.parent.position + fishery.m_BoatRouteParam.offset;
        Vector3 entryPosition = basePosition + fishery.m_BoatRouteParam.entryPoint;
        List<Vector3> middlePosition = new List<Vector3>();
        foreach( Vector3 position in fishery.m_BoatRouteParam.middlePoint)
        {
            middlePosition.Add(basePosition + position);
        }
        Vector3 lastPosition = basePosition + fishery.m_BoatRouteParam.lastPoint;

        // Action points are converted to world positions once here; only the point currently
        // worked at is refreshed later, so the others keep these positions until then.
        Vector3 boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + boatParam.boatOffset;
        Vector3 boatLandingPosition = boatBasePosition + boatParam.landingPoint;
        List<FisheryBoat.RepairPointData> boatActionPosition = new List<FisheryBoat.RepairPointData>();
        foreach (FisheryBoat.RepairPointData position in boatParam.actionPoint)
        {
            boatActionPosition.Add(new FisheryBoat.RepairPointData(boatBasePosition + position.Point, position.type, position.isStep));
        }

        float jumpMoveSpeed = boatParam.jumpMoveSpeed;

        // A resumed routine skips the walk-in and starts the boarding jump from wherever the
        // character stands.
        if (!resumed)
        {
            SetPosition(MapController.GetPositionByMapID(FisheryManager.sInstance.m_EntryGrid));
            yield return null;
            GotoRunningLiner(entryPosition, true);
            yield return null;
            foreach (Vector3 position in middlePosition)
            {
                GotoRunningLiner(position, true);
                yield return null;
            }
            GotoRunningLiner(lastPosition, true);
            yield return null;

            SetNormalizePosition(lastPosition);
        }



        //----------------------------------
        // 船に乗る

        animeManager.SetActiveShadow(false);

        // The shadow stays hidden while aboard and comes back only after the return jump.
        SetLookDirection(boatLandingPosition);
        PlayJumpMotionAsync(boatLandingPosition, jumpMoveSpeed, DEFAULT_JUMP_HEIGHT);
        yield return null;

        SetNormalizePosition(boatLandingPosition);



        //----------------------------------
        // 船で修繕作業

        int currentIndex = -1;
        // currentIndex is the action point the character stands on, starting at -1 for the landing
        // spot; nextIndex is the point it is heading for.
        int nextIndex = 0;
        // diffTime counts seconds spent at the target point and actionTime is how long to stay
        // there; both start at 0, so the first pass picks a target at once.
        float diffTime = 0.0f;
        float actionTime = 0.0f;

        float diffCareTime = 0.0f;
        float careActionTime = 0.0f;

        while (FisheryManager.IsUsingBoatRepairing())
        {
            if (diffTime >= actionTime)
            {
                // Random target among all action points. MOVABLE picks are replaced by the nearest
                // non-MOVABLE point in the direction of travel: with types MOVABLE, MOVABLE,
                // other, MOVABLE, currentIndex -1 and pick 1, the forward search lands on 2. If no
                // such point exists, the pick stays MOVABLE.
                int actionIndex = Random.Range(0, boatActionPosition.Count);

                if (boatActionPosition[actionIndex].type == FisheryBoat.RepairRouteParam.PointType.MOVABLE)
                {
                    //通常は行かないが、壊れている箇所数制限等で、行くことになった.
                    if (actionIndex >= currentIndex)
                    {
                        for (int i = actionIndex; i < boatActionPosition.Count; ++i)
                        {
                            if (boatActionPosition[i].type != FisheryBoat.RepairRouteParam.PointType.MOVABLE)
                            {
                                actionIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = actionIndex; i >= 0; --i)
                        {
                            if (boatActionPosition[i].type != FisheryBoat.RepairRouteParam.PointType.MOVABLE)
                            {
                                actionIndex = i;
                                break;
                            }
                        }
                    }
                }

                nextIndex = actionIndex;
                // Stays 10–30 seconds at the new target; diffTime only advances while standing on
                // it, so walking time does not count.
                actionTime = Random.Range(10.0f, 30.0f);
                diffTime = 0.0f;
                yield return null;
            }
            else
            {
                // At the target it keeps hammering unless FarmCare is playing, and re-pins the
                // character to the point each frame because the boat moves.
                if (currentIndex == nextIndex)
                {
                    if (animeManager.CurrentAnime != CharaAnime.Hammer && animeManager.CurrentAnime != CharaAnime.FarmCare)
                    {
                        character.SetLeftOrRight();
                        animeManager.PlayLoop(CharaAnime.Hammer);
                    }

                    Vector3 _boatBasePosition = FisheryController.sInstance.GetUsingBoatObject().transform.FindChild("Boat").transform.position + boatParam.boatOffset;
                    boatActionPosition[currentIndex].Point = _boatBasePosition + boatParam.actionPoint[currentIndex].Point;
                    SetPosition(boatActionPosition[currentIndex].Point);

                    diffTime += Time.deltaTime;
                }
                else
                {
                    // Moves one point per pass toward nextIndex, so a distant target is reached by
                    // visiting each intermediate point in order.
                    if (currentIndex > nextIndex)
                    {
                        // Between two MOVABLE points whose destination has isStep set,
                        // GotoRunningLinerNoDirection is used; otherwise the plain
                        // GotoRunningLiner.
                        if (currentIndex < boatActionPosition.Count && currentIndex - 1 >= 0 &&
                            boatActionPosition[currentIndex].type == FisheryBoat.RepairRouteParam.PointType.MOVABLE &&
                            boatActionPosition[currentIndex-1].type == FisheryBoat.RepairRouteParam.PointType.MOVABLE &&
                            boatActionPosition[currentIndex-1].isStep == true)
                        {
                            GotoRunningLinerNoDirection(boatActionPosition[--currentIndex].Point, true, false, true);
                        }
                        else
                        {
                            GotoRunningLiner(boatActionPosition[--currentIndex].Point, true);
                        }
                    }
                    else
                    {
                        // The currentIndex >= 0 check keeps the first step off the landing spot
                        // (index -1) from reading outside the list.
                        if (currentIndex >= 0 && currentIndex+1 < boatActionPosition.Count &&
                            boatActionPosition[currentIndex].type == FisheryBoat.RepairRouteParam.PointType.MOVABLE &&
                            boatActionPosition[currentIndex+1].type == FisheryBoat.RepairRouteParam.PointType.MOVABLE &&
                            boatActionPosition[currentIndex+1].isStep == true)
                        {
                            GotoRunningLinerNoDirection(boatActionPosition[++currentIndex].Point, true, false, true);
                        }
                        else
                        {
                            GotoRunningLiner(boatActionPosition[++currentIndex].Point, true);
                        }
                    }

                    yield return null;
                }
            }

            // When the care timer has run out while hammering at the target and at least one
            // second of the stay remains, it plays FarmCare and draws the next gap of 5–10
            // seconds.
            if (diffCareTime >= careActionTime && animeManager.CurrentAnime == CharaAnime.Hammer)
            {
                if (currentIndex == nextIndex)//やることが終わっている
                {
                    if (actionTime - diffTime >= 1.0f)
                    {
                        diffCareTime = 0.0f;
                        careActionTime = Random.Range(5.0f, 10.0f);
                        animeManager.PlayLoop(CharaAnime.FarmCare);
                        yield return null;
                    }
                }
            }
            else
            {
                // FarmCare lasts about one second of care time before hammering resumes, and the
                // timer keeps counting to careActionTime; e.g. 7 gives roughly 1 s of FarmCare and
                // 6 s of hammering.
                if (currentIndex == nextIndex && animeManager.CurrentAnime != CharaAnime.Hammer)
                {
                    if (diffCareTime >= 1.0f)//手を動かしてから1秒放置したら
                    {
                        animeManager.PlayLoop(CharaAnime.Hammer);
                    }
                }

                if (diffCareTime < careActionTime)
                {
                    diffCareTime += Time.deltaTime;
                }
            }

            yield return null;
        }

        character.SetRight();
        character.SetFront();
        animeManager.PlayLoop(CharaAnime.Wait);
        WaitForSecond(0.1f);
        yield return null;
        animeManager.PlayLoop(CharaAnime.GladMute2);
        WaitForSecond(1.0f);
        yield return null;

        //---------------------------------
        // 船を降りる
        {
            // Walks back down through every action point from the current one to index 0; if
            // currentIndex is still -1, the loop does nothing.
            for (int i = currentIndex; i >= 0; --i)
            {
                GotoRunningLiner(boatActionPosition[i].Point, false, true);
                yield return null;
            }

 
            GotoRunningLiner(boatLandingPosition, true);
            yield return null;

            SetLookDirection(lastPosition);
            // Jumps back to the fishery's last route point, then retraces the middle points in
            // reverse to the entry point and grid.
            PlayJumpMotionAsync(lastPosition, jumpMoveSpeed, DEFAULT_JUMP_HEIGHT);
            yield return null;
            animeManager.SetActiveShadow(true);

            GotoRunningLiner(lastPosition, false, true);
            yield return null;

            for (int i = middlePosition.Count - 1; i >= 0; --i)
            {
                GotoRunningLiner(middlePosition[i], false, true);
                yield return null;
            }

            GotoRunningLiner(entryPosition, false, true);
            yield return null;
            GotoRunning(FisheryManager.sInstance.m_EntryGrid);
            yield return null;

            FisheryManager.sInstance.IsWorkingCat = false;
        }
	}
}
