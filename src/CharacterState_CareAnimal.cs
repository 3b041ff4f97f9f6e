/*
 * Keeps a character tending animals at a livestock building. It builds a path of points arching
 * over the building, runs to one end and feeds, then walks the path back and forth, feeding and
 * wiping at random stops. When the building is moved, the path is rebuilt and the character runs
 * there again. The loop has no exit of its own; the interrupt registered in the constructor runs
 * GladAndQuitRoutine once _IsCompleted reports true.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 飼育場で動物にあたえる.
/// </summary>
public class CharacterState_CareAnimal : CharacterStateBase {

    /**
    * Private Members.
    */
    private DomesticAnimalManager domestic;
    private ObjectManager objManager;

    /**
    * Constractor.
    */
    public CharacterState_CareAnimal(Character chara, CharacterAnimeManager anime)
        : base(chara, anime, CharacterState.CareAnimal, CharacterStateType.Work) {
            RegisterInterrupt(_IsCompleted, GladAndQuitRoutine);
    }

    /// <summary>
    /// 開始.
    /// </summary>
    public override IEnumerator Routine(object param, bool resumed) {
        var builder = (GameObject)param;
        domestic = builder.GetComponent<DomesticAnimalManager>();
        objManager = builder.GetComponent<ObjectManager>();

		RegisterMoveTarget(objManager);

		int size = objManager.EdgeLength();

        while (true) {
			ResetObjectMoved();
            // Point count is 4 × edge length plus 1 for HONEY or 5 otherwise; edge 2 without honey
            // gives 13 points.
            Vector3[] movePositions = new Vector3[size + size + size + size + ((ItemList)domestic.m_GrowItem == ItemList.HONEY ? 1 : 5)];

            float bx = -size - size + 2.0f;
            float ex = -bx;
            float ty = size + size;

            for (int ix = 0; ix < movePositions.Length; ++ix) {
                float t = (float)ix / (float)(movePositions.Length - 1);
                float x = Mathf.Lerp(bx, ex, t);
                // Points rise linearly toward the middle and fall after it, forming an arch that
                // peaks at ty. With edge 2 and 13 points, x runs from -2 to 2 and y is 3 at both
                // ends, 3.5 at x = ±1 and 4 at x = 0.
                float y = ty + (t < 0.5f ? x * 0.5f : x * -0.5f);
                movePositions[ix] = NormalizePosition(x, y);
            }

			if (!resumed)
			{
				Vector3 entryLeft = movePositions[movePositions.Length - 1];
				Vector3 entryRight = Vector3.Scale(new Vector3(-1.0f, 1.0f, 1.0f), entryLeft);
				var wayPoint = new [] {
					entryLeft,
					entryRight,
				};
				GotoRunning(objManager, wayPoint);
				yield return null;
			}

            Vector3 basePosition = NormalizePosition(objManager.transform.localPosition);

            while (!IsObjectMoved())
            {
                if (!resumed) {
                    // 往路の最初のポジションではご飯をあげて待機.
                    Feed();
                    yield return null;
                }

                Vector3 currentPosition = GetPosition();
                // Mirrors the path when the character is right of the building, so each pass
                // starts on its side and crosses to the other; the next pass then comes back.
                Vector3 moveScale = currentPosition.x < objManager.transform.localPosition.x ?
                    new Vector3(1.0f, 1.0f, 1.0f) : new Vector3(-1.0f, 1.0f, 1.0f);

                int moveOffsetIndex = 1;
                // A resumed routine teleports to a random point of the path instead of starting at
                // index 1.
                if (resumed) {
                    moveOffsetIndex = Random.Range(1, movePositions.Length);
                }

                for (; moveOffsetIndex < movePositions.Length; ++moveOffsetIndex)
                {
                    Vector3 offset = Vector3.Scale(movePositions[moveOffsetIndex], moveScale);
                    if (resumed) {
                        SetPosition(basePosition + offset);
                        resumed = false;
                    } else {
                        GotoWalkLiner(basePosition + offset);
                        yield return null;
                    }

                    if (IsObjectMoved()) { break; }

                    // Nothing is done at the three points around the middle.
                    if (Mathf.Abs(moveOffsetIndex - movePositions.Length / 2) <= 1) { continue; }

                    float ds = (size + size) / ((float)(size - 1));
                    float or = 0.5f;
                    // Without HONEY, stops where |x| lies within 0.5 of a multiple of ds are
                    // skipped; edge 2 gives ds 4.
                    if ((ItemList)domestic.m_GrowItem != ItemList.HONEY && (Mathf.Abs(offset.x) + or) % ds < or + or) { continue; }

                        // A per-cent roll of 0–99: below Feed1 it feeds once, below Feed1 + Feed2
                        // twice, otherwise not at all.
                        int per = Random.Range(0, 100);
                        int count;
                        if (per < Param.Feed1) {
                            count = 1;
                        } else if (per < Param.Feed1 + Param.Feed2) {
                            count = 2;
                        } else {
                            count = 0;
                        }
                        for (int i = 0; i < count; ++i)
                        {
                            Feed();
                            yield return null;
                        }

                    int per2 = Random.Range(0, 100);
                    // An independent roll below WipeAfterFeed plays FarmCare.
                    if (per2 < Param.WipeAfterFeed)
                    {
                        PlayAnimeAsync(CharaAnime.FarmCare, false);
                        yield return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ご飯をあげる.
    /// </summary>
    private void Feed()
    {
        // Faces the building's side before playing Watering for HONEY or Food otherwise.
        SetLookDirectionLR(objManager);

        if ((ItemList)domestic.m_GrowItem == ItemList.HONEY)
        {
            PlayAnimeAsync(CharaAnime.Watering, false);
        } else {
            PlayAnimeAsync(CharaAnime.Food, false);
        }
    }

	/// <summary>
	/// 全ての動物が満腹なら終了.
	/// </summary>
	/// <returns><c>true</c>, if completed was ised, <c>false</c> otherwise.</returns>
	private bool _IsCompleted()
	{
		// False until Routine has set the manager, so the interrupt cannot fire before the
		// building is known.
		return domestic != null && domestic.AllAnimalStateChack();
	}
}
