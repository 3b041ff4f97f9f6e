/*
 * Drives a character through one visit to a HydrangeaTemple decoration. DecopartsRoutine turns the
 * routine parameters' offsets into positions relative to the decoration and picks an action from
 * the entry index. It then passes that action coroutine to RunAsyncAndBlockedResume until the
 * action sets actionType to END. Each action coroutine walks a fixed chain of action points,
 * opening and closing the temple's doors on the way, waits a random time, then retraces the points
 * and leaves by the exit point. OnFinished and OnDecopartsMoving both hand the visit back to the
 * decoration through Finish and restore the shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterState_Decoparts_HydrangeaTemple : CharacterState_DecopartsBase
{
    /// <summary>
    /// Stored by DecopartsRoutine so that OnFinished can pass its entryIndex back to the
    /// decoration's Finish.
    /// </summary>
    HydrangeaTemple.RoutineParam routineParam;
    /// <summary>
    /// Chooses which action coroutine the loop in DecopartsRoutine runs; every action coroutine
    /// sets it to END as its last step.
    /// </summary>
    HydrangeaTemple.ActionType actionType;
    /// <summary>
    /// Copied from the routine parameters and used for every leg except the last one to the exit
    /// point, which runs at a fixed speed of 1.
    /// </summary>
    float runSpeed;
    Vector3 defaultPosition = Vector3.zero;

    public CharacterState_Decoparts_HydrangeaTemple( Character chara, CharacterAnimeManager anime )
        : base( chara, anime, CharacterState.Decoparts_HydrangeaTemple )
    {
    }

    /// <summary>
    /// The base state is finished first, then the decoration is told which entry slot this
    /// character used, and the shadow is restored last.
    /// </summary>
    public override void OnFinished()
    {
        base.OnFinished();

        // 状態終了時にフラグをfalseに戻す
        if( decoparts != null )
        {
            ((HydrangeaTemple)decoparts).Finish( routineParam.entryIndex );
        }

        RestoreShadow();
    }

    protected override IEnumerator OnDecopartsMoving()
    {
        // The entry point is computed the same way as in DecopartsRoutine, as the decoration's
        // local position plus the entry offset.
        SetPosition( decoparts.transform.localPosition + routineParam.entryPoint );

        if( decoparts != null )
        {
            // The decoration's scale and rotation are reset before the argument-free Finish is
            // called, then the shadow is restored and the base routine runs.
            decoparts.transform.localScale = Vector3.one;
            decoparts.transform.localRotation = Quaternion.Euler( Vector3.zero );
            ((HydrangeaTemple)decoparts).Finish();
        }

        RestoreShadow();

        // IDLEアニメを再生
        RunAsyncAndBlockedResume( base.OnDecopartsMoving(), null );

        yield return null;
    }

    protected override IEnumerator DecopartsRoutine( object param_, bool resumed )
    {
        // The parameter object must be a HydrangeaTemple.RoutineParam; any other type makes this
        // cast throw.
        routineParam = (HydrangeaTemple.RoutineParam)param_;
        HydrangeaTemple sakuraPond = (HydrangeaTemple)decoparts;

        // 立ち位置を保存
        defaultPosition = GetPosition();
        runSpeed = routineParam.runSpeed;

        // Offsets become positions in the decoration's parent space: a decoration at (2,0,5) with
        // an offset of (1,0,-1) gives (3,0,4).
        Vector3 entryPosition = decoparts.transform.localPosition + routineParam.entryPoint;
        List<Vector3> actionPosition = routineParam.actionPoint;
        int actionNum = actionPosition.Count;
        for( int i=0; i< actionNum; i++ )
        {
            // The list is rewritten in place, so afterwards routineParam.actionPoint itself holds
            // positions rather than offsets; converting the same list again would add the
            // decoration's position a second time.
            actionPosition[i] = decoparts.transform.localPosition + actionPosition[i];
        }
        Vector3 exitPosition = decoparts.transform.localPosition + routineParam.exitPoint;

        // Entry indices 0 and 2 give the house-only visit and 1 gives the visit that goes on to
        // the deck. Any other index gives END, so the loop below exits on its first pass and the
        // character does nothing. No index here selects DECK.
        switch( routineParam.entryIndex )
        {
            case 0:
            case 2:
                actionType = HydrangeaTemple.ActionType.IN_HOUSE;
                break;
            case 1:
                actionType = HydrangeaTemple.ActionType.IN_HOUSE_TO_DECK;
                break;
            default:
                actionType = HydrangeaTemple.ActionType.END;
                break;
        }

        // Each pass passes the current action to RunAsyncAndBlockedResume and yields once; the
        // loop ends only when actionType reads END.
        while( true )
        {
            // アクションタイプ分岐
            if( actionType == HydrangeaTemple.ActionType.IN_HOUSE )
            {
                RunAsyncAndBlockedResume( _ActionInHouse( entryPosition, actionPosition, exitPosition ), null );
            }
            else if( actionType == HydrangeaTemple.ActionType.IN_HOUSE_TO_DECK )
            {
                RunAsyncAndBlockedResume( _ActionInHouseToDeck( entryPosition, actionPosition, exitPosition ), null );
            }
            else if( actionType == HydrangeaTemple.ActionType.DECK )
            {
                RunAsyncAndBlockedResume( _ActionToDeck( entryPosition, actionPosition, exitPosition ), null );
            }
            else if( actionType == HydrangeaTemple.ActionType.END )
            {
                break;
            }

            yield return null;
        }
    }
    
    /// <summary>
    /// Needs at least six action points, indices 0 to 5. Runs 0 to 1, 2 and 3, pauses at the door
    /// facing point 4, passes it between OpenDoor and CloseDoor, sits at point 5 for 20 to 40 s,
    /// then retraces 4 to 0 and leaves.
    /// </summary>
    protected IEnumerator _ActionInHouse( Vector3 entryPosition, List<Vector3> actionPosition, Vector3 exitPosition )
    {
        SetPosition( actionPosition[0] );

        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        // 扉前で停止
        animeManager.PlayLoop( CharaAnime.Wait );
        SetLookDirection( actionPosition[4] );
        float t_wait = 0;
        // Accumulates frame time: at 60 frames per second, where deltaTime is about 0.0167, this
        // waits about 30 frames.
        while( 0.5f > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        HydrangeaTemple deckHouse = (HydrangeaTemple)decoparts;
        // 扉を開けて通る
        deckHouse.OpenDoor();
        GotoRunningLinerNoNormalize( actionPosition[4], false, runSpeed );
        yield return null;
        deckHouse.CloseDoor();
        GotoRunningLinerNoNormalize( actionPosition[5], false, runSpeed );
        yield return null;
        animeManager.PlayLoop( CharaAnime.Sit );
        SetLookDirection( actionPosition[4] );
        // 戻ってくるまでに待たせる時間
        float time_wait = UnityEngine.Random.Range( 20f, 40f );
        t_wait = 0;
        while( time_wait > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        SetLookDirection( actionPosition[4] );
        GotoRunningLinerNoNormalize( actionPosition[4], false, runSpeed );
        yield return null;
        // On the way back the door is opened once the character is at point 4 and closed only
        // after the leg to point 3.
        deckHouse.OpenDoor();
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        deckHouse.CloseDoor();
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[0] );
        GotoRunningLinerNoNormalize( actionPosition[0], false, runSpeed );
        yield return null;
        SetLookDirection( exitPosition );
        GotoRunningLinerNoNormalize( exitPosition, false, 1f );
        yield return null;

        actionType = HydrangeaTemple.ActionType.END;
    }

    /// <summary>
    /// Follows _ActionInHouse as far as the door at point 4, then waits 1.5 to 2 s. It opens the
    /// deck door, runs to point 5 and waits there 20 to 30 s. Needs at least six action points.
    /// </summary>
    protected IEnumerator _ActionInHouseToDeck( Vector3 entryPosition, List<Vector3> actionPosition, Vector3 exitPosition )
    {
        SetPosition( actionPosition[0] );

        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        // 扉前で停止
        animeManager.PlayLoop( CharaAnime.Wait );
        SetLookDirection( actionPosition[4] );
        float t_wait = 0;
        while( 0.5f > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        HydrangeaTemple deckHouse = (HydrangeaTemple)decoparts;
        // 扉を開けて通る
        deckHouse.OpenDoor();
        GotoRunningLinerNoNormalize( actionPosition[4], false, runSpeed );
        yield return null;
        deckHouse.CloseDoor();
        // 一度振り返って何かを要求する動き
        SetLookDirection( actionPosition[4] );
        float time_wait = UnityEngine.Random.Range( 1.5f, 2f );
        t_wait = 0;
        while( time_wait > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        // デッキの入口の扉を開けて通る
        deckHouse.OpenDeckDoor();
        GotoRunningLinerNoNormalize( actionPosition[5], false, runSpeed );
        yield return null;
        animeManager.PlayLoop( CharaAnime.Wait );
        // 戻ってくるまでに待たせる時間
        time_wait = UnityEngine.Random.Range( 20f, 30f );
        t_wait = 0;
        while( time_wait > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        SetLookDirection( actionPosition[4] );
        GotoRunningLinerNoNormalize( actionPosition[4], false, runSpeed );
        yield return null;
        // The deck door closes as soon as the character is back at point 4. This comes before the
        // 0.5 s pause facing point 3 and before the house door is reopened.
        deckHouse.CloseDeckDoor();
        SetLookDirection( actionPosition[3] );
        t_wait = 0;
        while( 0.5f > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        deckHouse.OpenDoor();
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        deckHouse.CloseDoor();
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[0] );
        GotoRunningLinerNoNormalize( actionPosition[0], false, runSpeed );
        yield return null;
        deckHouse.CloseDoor();
        SetLookDirection( exitPosition );
        GotoRunningLinerNoNormalize( exitPosition, false, 1f );
        yield return null;

        actionType = HydrangeaTemple.ActionType.END;
    }

    /// <summary>
    /// Uses only points 0 to 4 and no doors: runs out to point 4, waits in the Wait loop for 20 to
    /// 30 s, then retraces 3 to 0 and leaves at speed 1.
    /// </summary>
    protected IEnumerator _ActionToDeck( Vector3 entryPosition, List<Vector3> actionPosition, Vector3 exitPosition )
    {
        SetPosition( actionPosition[0] );

        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[4], false, runSpeed );
        yield return null;
        animeManager.PlayLoop( CharaAnime.Wait );
        // 戻ってくるまでに待たせる時間
        float time_wait = UnityEngine.Random.Range( 20f, 30f );
        float t_wait = 0;
        while( time_wait > t_wait )
        {
            t_wait += Time.deltaTime;
            yield return null;
        }
        SetLookDirection( actionPosition[3] );
        GotoRunningLinerNoNormalize( actionPosition[3], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[2] );
        GotoRunningLinerNoNormalize( actionPosition[2], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[1] );
        GotoRunningLinerNoNormalize( actionPosition[1], false, runSpeed );
        yield return null;
        SetLookDirection( actionPosition[0] );
        GotoRunningLinerNoNormalize( actionPosition[0], false, runSpeed );
        yield return null;
        SetLookDirection( exitPosition );
        GotoRunningLinerNoNormalize( exitPosition, false, 1f );
        yield return null;

        actionType = HydrangeaTemple.ActionType.END;
    }
}
