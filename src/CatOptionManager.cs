/*
 * Classifies one cat option part by its GameObject name when Start runs. The name sets which
 * facing the part shows in, its part type, and its weight and sex from the two dictionaries;
 * CatLooks reads those to pick parts. SetAnimation uses the facing to either play a clip named
 * from the part and the converted animation name, or deactivate the part.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatOptionManager : MonoBehaviour {
    // アニメーション
    public exSpriteAnimation m_OptionAnimation;

    public enum PartType
    {
        NONE = -1,  // なし
        HEAD = 0,       // 頭
        EYE,            // 目
        MOUTH,          // 口
        SPECIAL         // 頭（上書きで目口を非表示にする）
    }
    public PartType m_OptionType = PartType.NONE;   // オプションのタイプ

    /// <summary>
    /// パーツを表示可能かの判定に使用
    /// </summary>
    enum OptionParam {
        NONE = -1,  // 非表示
        FRONT,      // 前だけ（前を向いた時のみ有効）
        BACK,       // 後だけ（後ろをむいた時のみ有効）
        BOTH        // 前後両方（どちらを向いても有効）
    };
    /// <summary>
    /// This stays NONE until Start runs SetParam, and NONE makes GetVisibility false for both
    /// facings.
    /// </summary>
    private OptionParam m_OptionParam = OptionParam.NONE;

    private string m_OptionName;    // オプションの名前

    /// <summary>
    /// SpecialOnがTrueのパーツはViewSpecialがTrueのパーツが出現した際、非表示になる
    /// </summary>
    public bool m_ViewSpecialFlag = false;

    // パーツの出現率
    // Seed[HACHIMAKI CHONMAGE MUGIWARA FLOWER CUTEEYE SUNGLASS HIGE]
    private Dictionary<string, float> PartsRate = new Dictionary<string, float>() 
                                    { { "HACHIMAKI", 0f }, { "CHONMAGE", 0.03f }, { "MUGIWARA", 0.2f }, 
                                      { "FLOWER", 0.3f }, { "CUTEEYE", 0.3f }, { "SUNGLASS", 0.05f }, { "HIGE", 0.1f } };
    public float m_PartRate = 0f;

    // パーツの性別
    // Sex[HACHIMAKI CHONMAGE MUGIWARA FLOWER CUTEEYE SUNGLASS HIGE]
    private Dictionary<string, int> PartsSexType = new Dictionary<string, int>() 
                                    { { "HACHIMAKI", 0 }, { "CHONMAGE", 1 }, { "MUGIWARA", 0 }, 
                                      { "FLOWER", 2 }, { "CUTEEYE", 2 }, { "SUNGLASS", 1 }, { "HIGE", 1 } };
    public int m_PartSexType = 0;

    void Start () {
        // Roles come from the GameObject name, so renaming a part changes or drops its role.
        m_OptionName = transform.name;
        SetParam(m_OptionName);
    }

    void Update () {
		
    }

    /// <summary>
    /// パーツのセッティング
    /// </summary>
    /// <param name="name">ハッシュに登録された名前</param>
    void SetParam(string name) {

        switch( name ) {
        case "HACHIMAKI":
            m_OptionParam = OptionParam.BOTH;
            m_OptionType = PartType.HEAD;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        case "CHONMAGE":
            m_OptionParam = OptionParam.BOTH;
            m_OptionType = PartType.HEAD;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        case "MUGIWARA":
            m_OptionParam = OptionParam.BOTH;
            m_OptionType = PartType.HEAD;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        // The base takes the FLOWER weight and sex. FLOWER_INNER keeps weight 0 and is shown by
        // CatLooks together with the base.
        case "FLOWER_BASE":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.HEAD;
            m_PartRate = PartsRate["FLOWER"];
            m_PartSexType = PartsSexType["FLOWER"];
            break;

        case "FLOWER_INNER":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.HEAD;
            break;

        case "CUTEEYE":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.EYE;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        case "SUNGLASS":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.EYE;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        case "HIGE":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.MOUTH;
            m_PartRate = PartsRate[name];
            m_PartSexType = PartsSexType[name];
            break;

        // MABUTA is the only SPECIAL part, so it is the part CatLooks records but hides.
        case "MABUTA":
            m_OptionParam = OptionParam.FRONT;
            m_OptionType = PartType.SPECIAL;
            break;

        // Unknown names keep type NONE and weight 0, so CatLooks never picks them, yet they still
        // count as visible facing front.
        default:
            m_OptionParam = OptionParam.FRONT;
            break;
        }
    }

    /// <summary>
    /// このパーツが出現するか取得
    /// </summary>
    /// <returns><c>true</c>, if visibility was gotten, <c>false</c> otherwise.</returns>
    /// <param name="isFront">If set to <c>true</c> is front.</param>
    public bool GetVisibility(bool isFront) {
        
        // No SetParam case assigns BACK, so facing back only the BOTH parts, the three hats, are
        // visible.
        if(isFront == true) {
            switch( m_OptionParam ) {
            case OptionParam.FRONT:
                return true;
                
            case OptionParam.BOTH:
                return true;
                
            default:
                return false;
            }
        
        } else {
            switch( m_OptionParam ) {
            case OptionParam.BACK:
                return true;
                
            case OptionParam.BOTH:
                return true;
                
            default:
                return false;
            }
        }
    }

    /// <summary>
    /// CHONMAGE with runBack plays CHONMAGE_runFlont_Animation; parts not visible for the facing
    /// are deactivated instead.
    /// </summary>
    public void SetAnimation(bool isFront, string name) {

        // 表示するならば
        if (GetVisibility(isFront)) {

            // 前向きの名前に変換する
            var convertedName = ConvertName(name);

            // 名前を作成
            string setAnimationName = m_OptionName + "_" + convertedName + "_Animation";

            // Animationをセット
            if (m_OptionAnimation != null) m_OptionAnimation.Play(setAnimationName);

            // CatLooksで一度falseにしているので、ここでtrueに
            this.gameObject.SetActive(true);
        } else {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 後ろ向きの名前を前向きの名前に変換
    /// </summary>
    /// <returns>The name.</returns>
    /// <param name="name">Name.</param>
    private string ConvertName(string name) {
        // Maps back-facing animation names to their front ones; any other name passes through
        // unchanged.
        switch (name) {
        case "runBack":
            return "runFlont";
        case "backwalk":
            return "walk";
        case "waitback":
            return "waitflont";
        default:
            return name;
        }
    }
}
