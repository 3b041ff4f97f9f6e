/*
 * Moves a shop-visitor cat sprite through a small state machine that Update polls every frame. The
 * cat walks a queue of target points, idles in the shop line, plays a happy or goodbye clip, then
 * walks off. Callers hand in a path through SetCharaParam or AddTargetPos. MoveStart uses it up
 * one segment at a time, then switches to m_AfterMoveState. Every state picks a clip and a left or
 * right mirroring through SetCatAnimationVector, which also passes the facing to the option
 * layers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OrderShopCharaManager : MonoBehaviour
{
    private const float m_GetAxRate = 0.04f; // 引き換え券ゲット率
    private const float m_GetPickaxeRate = 0.04f; // ツルハシゲット率

    [SerializeField]
    private SoundManager.SE m_VoidId;

    public SoundManager.SE VoidId { get { return m_VoidId; } }

    public State CharaState { get { return m_CharaState; } }

    //巻戻しに使用するのにPublicへ
    public int m_OrderId = -1;
    public State m_CharaState = State.NONE;
    /// <summary>
    /// State entered when the path runs out: WAITSHOP by default, WAITDEFAULT after the happy or
    /// goodbye clip.
    /// </summary>
    protected State m_AfterMoveState = State.WAITSHOP; // 移動後
    public int m_Id; // 猫ID
    public bool m_IsFishOrder; // 釣りオーダー？
    public bool m_IsFlowerOrder; // 花オーダー？

    /// <summary>
    /// Parent of the option layers. Its children are matched by name against the looks' option
    /// list, and SetCharaParam looks for a MABUTA child among them.
    /// </summary>
    public Transform m_OptionList; // オプションしするりスト
    protected List<Vector3> m_TargetPosList = new List<Vector3>();
    protected exSprite m_Sprite; // スプライト
    protected exSpriteAnimation m_SpriteAnimation;
    protected Vector3 m_LastPos; //　前回のPos
    protected Vector3 m_TargetPos; // 目標地点

    /// <summary>
    /// Seconds before an idle cat picks a new facing point: 5 at first, then redrawn between 2 and
    /// 10 each time.
    /// </summary>
    protected float m_ChangeTime = 5.0f;

    public CatLooks m_CatLooks;

    /// <summary>
    /// Shared timer. While moving it holds progress from 0 to 1 along a segment; in the other
    /// states it counts seconds. It is reset on each transition.
    /// </summary>
    protected float m_AnimationTimer;
    /// <summary>
    /// Set for the goodbye walk; it slows movement and uses walk clips instead of run clips.
    /// </summary>
    protected bool m_ByeByeFlag = false;
    /// <summary>
    /// Point the idle cat faces; only its direction from the cat is used.
    /// </summary>
    protected Vector3 m_RandomVector;

    public static bool m_certainlyGetSpecialItem; // スペシャルアイテムを入手するのか

    public List<OrderShopModel.SpecialPresent> m_SpecialItemList = new List<OrderShopModel.SpecialPresent>(); // スペシャル報酬
    public int m_RndSeed = 0;

    /// <summary>
    /// Lottery table shared by all cats, filled by OrderShopCatManager.SetLotItemList.
    /// </summary>
    public static List<ServerParameterModel.LotItem> LotItemList;

    private exSpriteAnimClip m_NowPlaying;
    protected enum AnimationType { NONE = -1, WAIT, WALK, RUN, GLAD }
    public enum State
    {
        NONE = -1,
        WAITDEFAULT, // 初期状態の待機
        MOVESTART, // 移動スタート
        WAITSHOP, // 店で待機
        MOVEEND, // 移動終了
        CLEARMOTION, // うれしい！
        BYEBYEMOTION, // バイバイ
    }

    private void Awake()
    {
        m_Sprite = GetComponent<exSprite>();
        m_SpriteAnimation = GetComponent<exSpriteAnimation>();
    }

    private void Update()
    {
        // WAITDEFAULT and MOVEEND do nothing, so the cat stays still until a caller changes its
        // state.
        switch (m_CharaState)
        { 
            case State.WAITDEFAULT: // 初期化してる間
                break;
            case State.MOVESTART: // 移動開始
                MoveStart();
                break;
            case State.WAITSHOP: // 店で待機
                WaitShop();
                break;
            case State.CLEARMOTION:  //うれしい！アニメーション
                ClearMotion();
                break;
            case State.BYEBYEMOTION : //またきてね！アニメーション
                ByeByeMotion();
                break;
            case State.MOVEEND:
                break;
        }
    }

    public void AddTargetPos(Vector3 position, bool noNormalize = false)
    {
        if (!noNormalize)
        {
            // Positions are normalized unless the caller marks them as already normalized.
            position = CharacterStateBase.NormalizePosition(position);
        }
        m_TargetPosList.Add(position);
    }

    // 移動情報を更新する
    public void SetCharaParam(State state, List<Vector3> positions)
    {
        // The timer is reset so the new move starts at the beginning of its first segment.
        m_AnimationTimer = 0.0f;
        SetCharaState(state);
        m_LastPos = base.transform.localPosition;
        m_TargetPosList = positions; // 移動経路をセット
        // Keeps the caller's list by reference and consumes its first point; an empty list throws.
        m_TargetPos = m_TargetPosList[0];
        m_TargetPosList.RemoveAt(0);

        if (state == State.BYEBYEMOTION)
        {
            m_ByeByeFlag = true;
            // Setting the flag lets SetOptionVector animate the MABUTA layer even if it is a
            // special part.
            Transform option = m_OptionList.FindChild("MABUTA");
            if (option != null)
            {
                CatOptionManager manager = option.GetComponent<CatOptionManager>();
                manager.m_ViewSpecialFlag = true;
            }
        }
        else
        {
            // For a goodbye, m_AfterMoveState keeps its current value.
            m_AfterMoveState = State.WAITSHOP;
        }
    }

    protected void SetCharaState(State state)
    {
        m_CharaState = state;

        if (m_CharaState == State.WAITSHOP)
        {
            // Entering WAITSHOP refreshes the order line UI, on every entry.
            UIController.SetOrderLineList();
        }
    }

    protected void MoveStart()
    {
        // アニメーション移動
        m_AnimationTimer += Time.deltaTime * ((m_ByeByeFlag) ? 1f : 3.0f) / Vector3.Distance(m_LastPos, m_TargetPos);
        this.transform.localPosition = Vector3.Lerp(m_LastPos, m_TargetPos, m_AnimationTimer); // 開始地点から終了地点まで移動する

        SetCatAnimationVector(m_LastPos, m_TargetPos, ((m_ByeByeFlag) ? AnimationType.WALK : AnimationType.RUN)); //キャラの向きを変更

        // Lerp clamps, so any overshoot lands exactly on the target.
        if (m_AnimationTimer >= 1.0f)
        {
            // 現在の場所を保存
            if (m_TargetPosList.Count > 0)
            {
                m_LastPos = m_TargetPos;
                m_TargetPos = m_TargetPosList[0];
                m_TargetPosList.RemoveAt(0);
                SetCharaState(State.MOVESTART);
            }
            else
            {
                m_TargetPos = new Vector3();
                // The facing point is down and to the left, so the next idle pose faces front and
                // left.
                m_RandomVector = new Vector3(this.transform.localPosition.x - 1.0f, this.transform.localPosition.y - 1.0f, m_LastPos.z);
                SetCharaState(m_AfterMoveState);
                m_ByeByeFlag = false;
            }
            // Stopping the clip lets SetCatAnimationVector, which waits while a clip plays, choose
            // the clip for the new segment or state at once.
            m_SpriteAnimation.Stop();
            m_AnimationTimer = 0.0f;
        }
    }

    protected void WaitShop()
    {
        m_AnimationTimer += Time.deltaTime;
        SetCatAnimationVector(this.transform.localPosition, m_RandomVector, AnimationType.WAIT);

        if (m_AnimationTimer >= m_ChangeTime)
        {
            m_AnimationTimer = 0.0f;
            m_ChangeTime = Random.Range(2.0f, 10.0f);
            Vector3 position = this.transform.localPosition;

            // 列の先頭のお客さん
            if (0 < ShopLineManager.sInstance.m_VisitCats.Count &&
                this.name == ShopLineManager.sInstance.m_VisitCats[0].name)
            {
                m_RandomVector = new Vector3(position.x + ((Random.value < 0.05f) ? -1.0f : 1.0f), position.y + ((Random.value < 0.05f) ? -1.0f : 1.0f), position.z);
            }
            // それ以外のお客さん
            else
            {
                m_RandomVector = new Vector3(position.x + ((Random.value < 0.05f) ? 1.0f : -1.0f), position.y + ((Random.value < 0.05f) ? 1.0f : -1.0f), position.z);
            }
        }
    }

    //うれしい！アニメーションぽいのがうごく
    protected void ClearMotion()
    {
        m_AnimationTimer += Time.deltaTime;
        Vector3 position = this.transform.localPosition;
        SetCatAnimationVector(position, new Vector3(position.x - 1.0f, position.y - 1.0f, position.z), AnimationType.GLAD);

        // After 4 seconds of glad clips the cat moves again; once the path is used up it ends in
        // WAITDEFAULT.
        if (m_AnimationTimer >= 4.0f)
        {
            m_AnimationTimer = 0.0f;
            m_AfterMoveState = State.WAITDEFAULT;
            SetCharaState(State.MOVESTART);
        }
    }

    // またきてねぽいアニメーションが動く
    protected void ByeByeMotion()
    {
        m_AnimationTimer += Time.deltaTime;
        Vector3 position = this.transform.localPosition;
        SetCatAnimationVector(position, new Vector3(position.x - 1.0f, position.y - 1.0f, position.z), AnimationType.WAIT);

        if (m_AnimationTimer >= 3.0f)
        {
            m_AnimationTimer = 0.0f;
            // After 3 seconds the goodbye cat leaves at walking speed.
            m_ByeByeFlag = true;
            m_AfterMoveState = State.WAITDEFAULT;
            SetCharaState(State.MOVESTART);
        }
    }

    // キャラクターのアニメーションをセットする
    protected void SetCatAnimationVector(Vector3 pos1, Vector3 pos2, AnimationType type)
    {
        // A new clip is chosen only once the old one ends, so a change of facing shows at the next
        // clip boundary.
        if (m_SpriteAnimation.IsPlaying()) {
            return;
        }

        bool isFacingForward = false; // キャラはカメラ方向を向いているかどうか
        if(0 < ShopLineManager.sInstance.m_VisitCats.Count)
        {
            // The head cat waiting in WAITSHOP never uses the right-facing scale.
            isFacingForward = (ShopLineManager.sInstance.m_VisitCats[0] == this.gameObject && m_CharaState == State.WAITSHOP);
        }

        //右を向くフラグ
        bool isRightAniFlag = (pos1.x < pos2.x && isFacingForward == false); // 右に移動しているときはtrue
                
        // The same size with a negative x mirrors the sprite; SetOptionVector gives the option
        // layers the same scale.
        m_Sprite.scale = (isRightAniFlag == false) ? new Vector2(-0.01062f, 0.01062f) : new Vector2(0.01062f, 0.01062f); // Spriteが左右反対なので、反転

        //後ろを向く、前を向くフラグ
        bool isChagaMuki = (pos1.y > pos2.y);

        string aniType = string.Empty;
        switch (type)
        {
            case AnimationType.WAIT:
                aniType = ((isChagaMuki == false) ? ("waitback") : ("waitflont"));
                break;
            case AnimationType.WALK:
                aniType = ((isChagaMuki == false) ? ("backwalk") : ("walk"));
                break;
            case AnimationType.RUN:
                aniType = ((isChagaMuki == false) ? ("runBack") : ("runFlont"));
                break;
            case AnimationType.GLAD:
                aniType = "glad";
                break;
            default:
                aniType = ((isChagaMuki == false) ? ("waitback") : ("waitflont"));
                break;
        }

        m_SpriteAnimation.Play(aniType);
        SetOptionVector(isChagaMuki, isRightAniFlag, aniType);
    }

    protected void SetOptionVector(bool isFront, bool isRight, string animationName)
    {
        // Only layers listed in the looks are touched. Special parts stay still until
        // m_ViewSpecialFlag is set, and a listed layer without a manager is hidden.
        foreach (Transform optionLayer in m_OptionList)
        {
            if (m_CatLooks.m_OptionList.Contains(optionLayer.name))
            {
                CatOptionManager manager = optionLayer.GetComponent<CatOptionManager>();

                if (manager != null)
                {
                    if (manager.m_OptionType != CatOptionManager.PartType.SPECIAL || manager.m_ViewSpecialFlag)
                    {
                        manager.SetAnimation(isFront, animationName);
                        optionLayer.GetComponent<exSprite>().scale = (isRight == false) ? new Vector2(-0.01062f, 0.01062f) : new Vector2(0.01062f, 0.01062f);
                    }
                }
                else
                {
                    optionLayer.gameObject.SetActive(false);
                }
            }
        }
    }

    public static void SetCertainlyGetSpecialItem()
    {
        //デバッグ用
        m_certainlyGetSpecialItem = true;
    }

    private void SetOptionFrame(float second)
    {
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: each step swaps slot N with a random slot from 0 to N. The
    /// returned list is the same object that was passed in.
    /// </summary>
    private List<SpecialPresentRateParam.InnerClass> ListShuffle(List<SpecialPresentRateParam.InnerClass> presentList)
    {
        // フィッシャー・イェーツのシャッフル
        System.Random rand = new System.Random();
        int N = presentList.Count;
        while (N > 1)
        {
            N--;
            int k = rand.Next(N + 1);
            SpecialPresentRateParam.InnerClass tmp = presentList[k];
            presentList[k] = presentList[N];
            presentList[N] = tmp;
        }
        return presentList;
    }

    private void AnimeEvent()
    {
    }
}
