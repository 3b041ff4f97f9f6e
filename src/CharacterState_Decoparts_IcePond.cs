/*
 * Runs one visit of a character to an IcePond decoration. DecopartsRoutine caches the pond, its
 * position and the entry and exit points, and sets playing. It then passes one scene to
 * RunAsyncAndBlockedResume: in skate mode one of four slide variants picked with equal odds,
 * otherwise a scene of sitting on the rock. Each scene is a chain of movement or animation calls,
 * each followed by a yield. The slides are eased by hand, setting the position every frame.
 * OnFinished and OnDecopartsMoving both release the pond through Finish with the parameter's
 * useFlag, so they rely on the fields DecopartsRoutine filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterState_Decoparts_IcePond : CharacterState_DecopartsBase
{
    /// <summary>
    /// Set only in DecopartsRoutine; the scene coroutines, OnFinished and OnDecopartsMoving read
    /// these fields afterwards.
    /// </summary>
    IcePond m_IcePond;
    IcePond.RoutineParam m_Param;
    Vector3 m_BasePosition;
    Vector3 m_EntryPoint;
    Vector3 m_ExitPoint;
    /// <summary>
    /// Target of the tumble variant. It lives in a field because PlayAnimeAndMoveAsync reads it
    /// back through the _GetTumbleSkateToPosition delegate, so it must be assigned before that
    /// call.
    /// </summary>
    Vector3 m_TumbleToPoint;
    /// <summary>
    /// Fractions along the slide used by _TripleAxelSkateMode: its first leg ends at 50% of the way
    /// and its second starts at 70%.
    /// </summary>
    float first = 0.5f;
    float second = 0.7f;

    public CharacterState_Decoparts_IcePond( Character chara, CharacterAnimeManager anime ) : base( chara, anime, CharacterState.Decoparts_IcePond ) { }

    /// <summary>
    /// Sends the character walking back to the entry point and releases the pond before the base
    /// state finishes. It uses m_IcePond and m_Param from DecopartsRoutine, so it assumes that
    /// routine has begun.
    /// </summary>
    public override void OnFinished()
    {
        GotoWalkLiner( m_EntryPoint, null );
        m_IcePond.Finish( m_Param.useFlag );
        base.OnFinished();
    }

    protected override IEnumerator OnDecopartsMoving()
    {
        // The base routine runs first and then playing is cleared. The shadow comes back on and
        // the pond is released only when a pond was cached.
        RunAsyncAndBlockedResume( base.OnDecopartsMoving(), null );

        playing = false;

        if( m_IcePond != null )
        {
            animeManager.SetActiveShadow( true );
            m_IcePond.Finish( m_Param.useFlag );
        }

        yield return null;
    }

    /// <summary>
    /// Compares x only: a character at x = 1.5 beside a pond at x = 2 counts as left, and an equal
    /// x counts as right.
    /// </summary>
    bool IsLeftPosition()
    {
        return GetPosition().x < m_BasePosition.x;
    }

    protected override IEnumerator DecopartsRoutine( object param_, bool resumed )
    {
        m_Param = (IcePond.RoutineParam)param_;
        m_IcePond = (IcePond)decoparts;
        // The pond's local position is the origin for every offset in the parameters.
        m_BasePosition = decoparts.transform.localPosition;
        m_EntryPoint = m_BasePosition + m_Param.entryPoint;
        m_ExitPoint = m_BasePosition + m_Param.exitPoint;
        playing = true;

        if( m_Param.isSkateMode ) // すべり台モードの場合
        {
            // Random.Range with integer bounds excludes the upper bound, so index runs from 0 to
            // 99. Each of the four ranges below covers 25 values, a 25% chance each; for example,
            // 37 selects _TurnSkateMode.
            int index = Random.Range( 0, 100 );
            if( 0 <= index && index < 25 ) { RunAsyncAndBlockedResume( _SkateMode(), null ); }
            else if( 25 <= index && index < 50 ) { RunAsyncAndBlockedResume( _TurnSkateMode(), null ); }
            else if( 50 <= index && index < 75 ) { RunAsyncAndBlockedResume( _TumbleSkateMode(), null ); }
            else { RunAsyncAndBlockedResume( _SlipSkateMode(), null ); }

            yield return null;
        }
        else
        {
            RunAsyncAndBlockedResume( _SitMode(), null );

            yield return null;
        }

        playing = false;

        yield return null;
    }

    IEnumerator _SkateMode()
    {
        Vector3 skateFromPoint = m_BasePosition + m_Param.skateFromPoint;
        Vector3 skateToPoint = m_BasePosition + m_Param.skateToPoint;

        // 正面を向かせる
        character.SetFront();

        // スケート台の所へ行く
        GotoRunningLinerNoNormalize( skateFromPoint, false );
        yield return null;

        // 台を登る
        PlayLoop( CharaAnime.Wait );
        yield return null;

        {
            // Eases by hand: each frame adds deltaTime and samples the ease-out-cubic curve at now
            // / limit, so with limit = 2 s a frame at now = 1 s samples t = 0.5. Because now
            // advances before sampling, the last sample can lie slightly past t = 1. If limit is 0
            // the loop does not run.
            Tween.EasingFunctionVector3 lerpEaseOutCubic = Tween.GetEasingFunctionVector3( iTween.EaseType.easeOutCubic );
            {
                float now = 0;
                float limit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime );
                while( now < limit )
                {
                    now += Time.deltaTime;
                    SetPosition( lerpEaseOutCubic.Invoke( skateFromPoint, skateToPoint, now / limit ) );
                    yield return null;
                }
            }
        }

        PlayAnimeAsync( CharaAnime.Glad, 3, false );
        yield return null;

        GotoRunningLinerNoNormalize( m_ExitPoint, false );
        yield return null;
    }

    IEnumerator _TurnSkateMode()
    {
        Vector3 skateFromPoint = m_BasePosition + m_Param.skateFromPoint;
        Vector3 skateToPoint = m_BasePosition + m_Param.skateToPoint;

        // 正面を向かせる
        character.SetFront();

        // スケート台の所へ行く
        GotoRunningLinerNoNormalize( skateFromPoint, false );
        yield return null;

        // 台を登る(階段を使って)
        PlayLoop( CharaAnime.FastTurn );
        yield return null;

        {
            Tween.EasingFunctionVector3 lerpEaseOutCubic = Tween.GetEasingFunctionVector3( iTween.EaseType.easeOutCubic );
            {
                float now = 0;
                float limit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime );
                bool isFastTurn = true;
                while( now < limit )
                {
                    now += Time.deltaTime;
                    SetPosition( lerpEaseOutCubic.Invoke( skateFromPoint, skateToPoint, now / limit ) );

                    // Switches from FastTurn to Turn once, on the first frame past the halfway
                    // point; isFastTurn keeps later frames from restarting it.
                    if( isFastTurn && 0.5f < now / limit )
                    {
                        PlayLoop( CharaAnime.Turn );
                        isFastTurn = false;
                    }

                    yield return null;
                }
            }
        }

        PlayAnimeAsync( CharaAnime.Wait, false );
        yield return null;

        WaitForSecondWithRequestingAbort( 0.5f );
        yield return null;

        PlayAnimeAsync( CharaAnime.Glad, 3, false );
        yield return null;

        GotoRunningLinerNoNormalize( m_ExitPoint, false );
        yield return null;
    }

    IEnumerator _TumbleSkateMode()
    {
        Vector3 skateFromPoint = m_BasePosition + m_Param.skateFromPoint;
        // The tumble offset is used as given when the character stands left of the pond and
        // negated otherwise. This moves the end point to one side or the other depending on where
        // the character came from.
        Vector3 offset = IsLeftPosition() ? m_Param.tumbleModeOffset : ( m_Param.tumbleModeOffset * -1f );
        m_TumbleToPoint = m_BasePosition + m_Param.skateToPoint + offset;

        // 正面を向かせる
        character.SetFront();

        // スケート台の所へ行く
        GotoRunningLinerNoNormalize( skateFromPoint, false );
        yield return null;

        // 台を登る
        float limit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime );
        PlayAnimeAndMoveAsync( CharaAnime.Tumble1,
                                        new GetBasePositionDelegate( _GetTumbleSkateToPosition ),
                                        Vector3.zero,
                                        iTween.EaseType.easeOutCubic,
                                        limit ); // 台の終端点から滑り出すようなアニメのため０を指定
        yield return null;

        PlayAnimeAsync( CharaAnime.Tumble2, false );
        yield return null;

        PlayAnimeAsync( CharaAnime.Surprise, false );
        yield return null;

        PlayAnimeAsync( CharaAnime.Wait, false );
        yield return null;

        WaitForSecondWithRequestingAbort( 0.5f );
        yield return null;

        GotoRunningLinerNoNormalize( m_ExitPoint, false );
        yield return null;
    }

    private Vector3 _GetTumbleSkateToPosition()
    {
        return m_TumbleToPoint;
    }

    IEnumerator _SlipSkateMode()
    {
        // The slip offset is mirrored by side like the tumble offset, but it is subtracted from
        // the start point. skateMiddlePoint lies halfway between that adjusted start and the
        // slide's end.
        Vector3 offset = IsLeftPosition() ? m_Param.slipModeOffset : ( m_Param.slipModeOffset * -1f );
        Vector3 skateFromPoint = m_BasePosition + m_Param.skateFromPoint - offset;
        Vector3 skateToPoint = m_BasePosition + m_Param.skateToPoint;
        Vector3 skateMiddlePoint = Vector3.Lerp( skateFromPoint, skateToPoint, 0.5f );

        // 正面を向かせる
        character.SetFront();

        // スケート台の所へ行く
        GotoWalkLinerNoNormalize( skateFromPoint, null );
        yield return null;

        // 台を登る(階段を使って)
        PlayAnimeAsync( CharaAnime.Wait, false );
        yield return null;

        // 少し溜めを作る
        WaitForSecondWithRequestingAbort( 1f );
        yield return null;

        // 滑る！
        SetLookDirection( m_ExitPoint );
        character.SetFront();
        PlayLoop( CharaAnime.Run );
        yield return null;
        // 走った
        float moveLimit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime );
        // First half: an ease-in-quart run from the start to the midpoint over moveLimit while the
        // Run loop plays.
        Tween.EasingFunctionVector3 ease = Tween.GetEasingFunctionVector3( iTween.EaseType.easeInQuart );
        {
            float now = 0;
            while( now < moveLimit )
            {
                now += Time.deltaTime;
                SetPosition( ease.Invoke( skateFromPoint, skateMiddlePoint, now / moveLimit ) );
                yield return null;
            }
        }
        PlayLoop( CharaAnime.Wait );
        yield return null;
        // 滑った
        {
            float now = 0;
            // The second half is linear and 2.5 times shorter: with moveLimit = 2 s it lasts 0.8
            // s.
            float halfLimit = ( moveLimit / 2.5f );
            while( now < halfLimit )
            {
                now += Time.deltaTime;
                SetPosition( Vector3.Lerp( skateMiddlePoint, skateToPoint, now / halfLimit ) );
                yield return null;
            }
        }
        // コケる1
        float tumbleLimit = animeManager.GetAnimeLength( CharaAnime.Tumble1 );
        PlayAnimeAndMoveAsync( CharaAnime.Tumble1,
                                        new GetBasePositionDelegate( _GetSlipSkateTumbleToPosition ),
                                        Vector3.zero,
                                        tumbleLimit * 3f ); // 台の終端点から滑り出すようなアニメのため０を指定
        yield return null;
        // コケる2
        PlayAnimeAsync( CharaAnime.Tumble2, false );
        yield return null;

        PlayAnimeAsync( CharaAnime.Angry, false );
        yield return null;

        SetLookDirection( m_ExitPoint );
        character.SetFront();
        WaitForSecondWithRequestingAbort( 0.7f );
        yield return null;

        // 立ち去る
        GotoRunningLinerNoNormalize( m_ExitPoint, false );
        yield return null;
    }

    private Vector3 _GetSlipSkateTumbleToPosition()
    {
        return m_BasePosition + m_Param.skateToPoint;
    }

    IEnumerator _TripleAxelSkateMode()
    {
        Vector3 skateFromPoint = m_BasePosition + m_Param.skateFromPoint;
        Vector3 skateToPoint = m_BasePosition + m_Param.skateToPoint;
        // Leg one runs from the start to fraction first (0.5) of the slide, and leg two from
        // fraction second (0.7) to the end. No frame is placed between them, so the position moves
        // straight from about 50% to about 70%.
        Vector3 skateFromPointFirst = m_BasePosition + m_Param.skateFromPoint;
        Vector3 skateToPointFirst = Vector3.Lerp( skateFromPoint, skateToPoint, first );
        Vector3 skateFromPointSecond = Vector3.Lerp( skateFromPoint, skateToPoint, second );
        Vector3 skateToPointSecond = m_BasePosition + m_Param.skateToPoint;

        // スケート台の所へ行く
        GotoRunningLinerNoNormalize( skateFromPoint, false );
        yield return null;

        // 台を登る
        PlayLoop( CharaAnime.Wait );
        yield return null;

        {
            Tween.EasingFunctionVector3 lerpEaseOutCubic = Tween.GetEasingFunctionVector3( iTween.EaseType.easeOutCubic );
            {
                float now = 0;
                {
                    // Each leg draws its own random duration and scales it by its share. A draw of
                    // 2 s gives 1 s for leg one, and a separate draw of 2 s gives 0.6 s for leg
                    // two.
                    float limit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime ) * first;
                    while( now < limit )
                    {
                        now += Time.deltaTime;
                        Vector3 pos = lerpEaseOutCubic.Invoke( skateFromPointFirst, skateToPointFirst, now / limit );
                        SetPosition( pos );

                        yield return null;
                    }
                }
            }
        }

        {
            Tween.EasingFunctionVector3 lerpEaseOutCubic = Tween.GetEasingFunctionVector3( iTween.EaseType.easeOutCubic );
            {
                float now = 0;
                {
                    float limit = Random.Range( m_Param.minActionTime, m_Param.maxActionTime ) * ( 1f - second );
                    while( now < limit )
                    {
                        now += Time.deltaTime;
                        Vector3 pos = lerpEaseOutCubic.Invoke( skateFromPointSecond, skateToPointSecond, now / limit );
                        SetPosition( pos );

                        yield return null;
                    }
                }
            }
        }

        // 滑り降りる
        Vector3 lowPos = Vector3.zero;

        PlayAnimeAsync( CharaAnime.Glad, 3, false );
        yield return null;

        GotoRunningLinerNoNormalize( m_ExitPoint, false );
        yield return null;
    }

    IEnumerator _SitMode()
    {
        // Walks to the rock by way of sitFromPoint and crouches for a random time within the
        // parameter's range. It stands in Wait for 1 s, then walks back through sitFromPoint to
        // the exit.
        Vector3 sitFromPoint = m_BasePosition + m_Param.sitFromPoint;
        Vector3 sitToPoint = m_BasePosition + m_Param.sitToPoint;

        // 岩の所へ行く
        GotoWalkLinerNoNormalize( sitFromPoint, null );
        yield return null;
        GotoWalkLinerNoNormalize( sitToPoint, null );
        yield return null;

        // 腰掛ける
        PlayLoop( CharaAnime.Crouch );
        WaitForSecondWithRequestingAbort( Random.Range( m_Param.minActionTime, m_Param.maxActionTime ) );
        yield return null;

        PlayLoop( CharaAnime.Wait );
        WaitForSecondWithRequestingAbort( 1f );
        yield return null;

        GotoWalkLinerNoNormalize( sitFromPoint, null );
        yield return null;
        GotoWalkLinerNoNormalize( m_ExitPoint, null );
        yield return null;
    }
}
