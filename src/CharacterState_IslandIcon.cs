/*
 * Runs an endless idle loop for a character on a closed ring of points, each pass rolling one
 * random action: walking or running to a point, sleeping for a while, waiting, or a one-shot
 * animation. RoutineParam supplies the ring and the start index, and a step direction, reversed by
 * waiting, sets which way the index moves around the ring.
 */
using UnityEngine;
using System.Collections;

public class CharacterState_IslandIcon : CharacterStateBase
{
    public CharacterState_IslandIcon(Character chara, CharacterAnimeManager anime)
        : base(chara, anime, CharacterState.IslandIcon, CharacterStateType.Free)
    {
        chara.Mute = true;
    }


    /// <summary>
    /// Both fields are read unchecked, so MovePoint must be non-empty and BeginPointIndex must be a
    /// valid index into it.
    /// </summary>
    public class RoutineParam
    {
        public int BeginPointIndex;
        public Vector3[] MovePoint;
    }


    public override IEnumerator Routine(object param, bool resumed)
    {
        RoutineParam routineParam = (RoutineParam)param;
        Vector3[] movePoint = routineParam.MovePoint;
        int currentIndex = routineParam.BeginPointIndex;
        this.SetPosition(movePoint[currentIndex]);

        // Always 1 or -1; only the wait branch flips it.
        int moveDirection = 1;
        while (true)
        {
            // Gives 0 to 99, so the branches below take 30, 20, 20, 20 and 10 percent of passes.
            int random = UnityEngine.Random.Range(0, 100);
            // コース移動
            if (random < 30)
            {
                Vector3 position = movePoint[currentIndex];
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    this.GotoWalkLinerNoNormalize(position);
                }
                else
                {
                    this.GotoRunningLinerNoNormalize(position);
                }
                // Adding Length keeps a backward step non-negative: with 4 points, (0 - 1 + 4) % 4
                // = 3.
                currentIndex = (currentIndex + moveDirection + movePoint.Length) % movePoint.Length;

                yield return null;

                // Only rolls 0 to 4 get here, so about 5% of all passes end in a tumble.
                if (random < 5)
                {   // たまにコケる
                    this.PlayAnimeAsync(CharaAnime.Tumble);
                    yield return null;
                }
            }
            // 寝る
            else if (random < 50)
            {   // 寝る
                this.PlayAnimeAsync(CharaAnime.SleepBegin);
                yield return null;

                this.animeManager.PlayLoop(CharaAnime.Sleeping);
                float sleepTime = UnityEngine.Random.Range(1f, 3f);
                // Runs one frame per iteration until 1 to 3 seconds of frame time have passed.
                while (sleepTime > 0f)
                {
                    sleepTime -= UnityEngine.Time.deltaTime;
                    yield return null;
                }

                this.PlayAnimeAsync(CharaAnime.SleepEnd);
                yield return null;
            }
            // 待機
            else if (random < 70)
            {
                this.PlayAnimeAsync(CharaAnime.Wait);
                yield return null;

                moveDirection = -moveDirection;
            }
            // 手を振る
            else if (random < 90)
            {
                this.PlayAnimeAsync(CharaAnime.GladMute);
                yield return null;
            }
            // びっくり
            else if (random < 100)
            {
                this.PlayAnimeAsync(CharaAnime.Surprise);
                yield return null;
            }
        }
    }
}
