/*
 * Describes a cat's appearance as a body color, a flower color and the names of its visible option
 * parts. The random constructor hides every option child of a cat, then picks a head, an eye part
 * and a mouth part by cumulative weights and activates the chosen ones. It also records special
 * parts. SetLooks later applies a stored name list to another option container. The weights and
 * sex types are read from CatOptionManager, so they depend on each part's Start having run.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class CatLooks {
    private static Color[] m_CatColorList = new Color[] {
		new Color(1.0f, 0.91f, 0.0f, 1.0f),
		new Color(1.0f, 0.54f, 0.99f, 1.0f),
		new Color(0.0f, 0.78f, 1.0f, 1.0f),
		new Color(0.62f, 0.53f, 0.3f, 1.0f),
        new Color(0.9f, 0.82f, 0.24f, 1.0f),
		new Color(0.96f, 0.83f, 0.47f, 1.0f),
		new Color(1.0f, 0.51f, 0.73f, 1.0f),
		new Color(1.0f, 0.68f, 0.09f, 1.0f),
		new Color(0.84f, 1.0f, 0.0f, 1.0f),
		new Color(0.73f, 0.91f, 1.0f, 1.0f),
		new Color(0.69f, 0.63f, 0.95f, 1.0f),
		new Color(1.0f, 0.68f, 0.8f, 1.0f),
		new Color(0.95f, 1.0f, 0.09f, 1.0f),
		new Color(0.99f, 0.76f, 0.87f, 1.0f),
		new Color(0.71f, 0.93f, 1.0f, 1.0f),
		new Color(0.66f, 0.46f, 0.94f, 1.0f),
		new Color(1.0f, 0.92f, 0.0f, 1.0f),
    };

    private Color[] m_FlowerColorList = new Color[]{
		new Color(1.0f, 0.298f, 0.349f, 1.0f),
		new Color(0.0f, 0.611f, 1.0f, 1.0f),
		new Color(0.808f, 0.565f, 0.961f, 1.0f),
		new Color(1.0f, 0.537f, 0.745f, 1.0f),
		new Color(1.0f, 0.816f, 0.086f, 1.0f),
		new Color(1.0f, 0.184f, 0.078f, 1.0f)
    };

    private enum SEX
    {
        MALE = 1,
        FEMALE,
    };

    public Color m_Color = Color.white;
    public List<string> m_OptionList;
    public Color m_FlowerColor;

    public static Color GetRandomCatColor() {
        return m_CatColorList[UnityEngine.Random.Range(0, m_CatColorList.Length-1)];
    }

    /// <summary>
    /// 引数指定の見た目でCatLooksを作成
    /// </summary>
    /// <param name="color">生成する猫の色</param>
    /// <param name="optionList">生成する猫の形状</param>
    /// <param name="flowerColor">生成する猫の花色</param>
    public CatLooks(Color color, List<string> optionList, Color flowerColor) {
        // Keeps the given list itself rather than a copy, so later changes to it show in SetLooks.
        m_Color = color;
        m_OptionList = optionList;
        m_FlowerColor = flowerColor;
    }

    /// <summary>
    /// ランダムで見た目を作るコンストラクタ
    /// </summary>
    /// <param name="cat">Cat.</param>
    public CatLooks(OrderShopCharaManager cat)
    {
        Transform option = cat.m_OptionList;
        bool isFishOrder = cat.m_IsFishOrder;

        int catIndex = UnityEngine.Random.Range(0, m_CatColorList.Length - 1);
        m_Color = m_CatColorList[catIndex];
        m_FlowerColor = m_FlowerColorList[UnityEngine.Random.Range(0, m_FlowerColorList.Length - 1)];

        m_OptionList = new List<string>();

        List<CatOptionManager> catOptionList = new List<CatOptionManager>();
        // Every option child is hidden first, so only the parts chosen below end up active.
        foreach(Transform temp in option ) {
            CatOptionManager catOptionManager = temp.GetComponent<CatOptionManager>();
            if( catOptionManager != null ) {
                catOptionManager.gameObject.SetActive(false);
                catOptionList.Add(catOptionManager);
            }
        }

        var originFigure = "HACHIMAKI";
        // Integer Random.Range excludes its upper bound, so this gives 1 or 2; fish orders are
        // always male.
        var sexNum = UnityEngine.Random.Range( (int)SEX.MALE, (int)SEX.FEMALE + 1 ) ;
        if (isFishOrder) {
            sexNum = (int)SEX.MALE;
        }

        // Head Part
        float partRand = UnityEngine.Random.value;
        float partValue = 0.0f;
        var heads = from i in catOptionList where i.m_OptionType == CatOptionManager.PartType.HEAD select i;
        foreach (var head in heads) {
            partValue += head.m_PartRate;
            // A fish order ignores the roll and takes HACHIMAKI.
            if (isFishOrder == true && head.name == originFigure) {
                // Every option with that name is activated and recorded, not only the one found.
                var query = from c in catOptionList where c.name == head.name select c;
                foreach (var temp in query.Select(c => c.gameObject) ) {
                    m_OptionList.Add(temp.name);
                    temp.SetActive(true);
                }

                break;
            }
            else if (isFishOrder == false && partRand < partValue) {
                // Here 0 means either sex. A part for the other sex ends the search and leaves the
                // slot empty instead of trying the next part.
                if (head.m_PartSexType != 0 && head.m_PartSexType != sexNum) {
                    break;
                }
                
                // The flower is tinted with the chosen flower color and brings FLOWER_INNER along
                // with its base.
                if(head.name == "FLOWER_BASE"){
                    head.GetComponent<exSprite>().color = m_FlowerColor;
                    var query = from c in catOptionList where c.name == head.name || c.name == "FLOWER_INNER" select c;
                    foreach (var temp in query.Select(c => c.gameObject) ) {
                        m_OptionList.Add(temp.name);
                        temp.SetActive(true);
                    }
                }
                else {
                    var query = from c in catOptionList where c.name == head.name select c;
                    foreach (var temp in query.Select(c => c.gameObject) ) {
                        m_OptionList.Add(temp.name);
                        temp.SetActive(true);
                    }
                }
                break;
            }
        }

        // Eye Part
        float eyePartRand = UnityEngine.Random.value;
        float eyePartValue = 0.0f;
        var eyes = from i in catOptionList where i.m_OptionType == CatOptionManager.PartType.EYE select i;
        foreach (var eye in eyes) {
            eyePartValue += eye.m_PartRate;
            // Eyes and mouths use the same cumulative roll with their own random value, skipping
            // HACHIMAKI.
            if (eyePartRand < eyePartValue && eye.name != originFigure) {
                if (eye.m_PartSexType != 0 && eye.m_PartSexType != sexNum) {
                    break;
                }
                var query = from c in catOptionList where c.name == eye.name select c;
                foreach (var temp in query.Select(c => c.gameObject) ) {
                    m_OptionList.Add(temp.name);
                    temp.SetActive(true);
                }
                break;
            }
        }

        // Mouth Part
        float mouthPartRand = UnityEngine.Random.value;
        float mouthPartValue = 0.0f;
        var mouths = from i in catOptionList where i.m_OptionType == CatOptionManager.PartType.MOUTH select i;
        foreach (var mouth in mouths) {
            mouthPartValue += mouth.m_PartRate;
            if (mouthPartRand < mouthPartValue && mouth.name != originFigure) {
                if (mouth.m_PartSexType != 0 && mouth.m_PartSexType != sexNum) {
                    break;
                }
                var query = from c in catOptionList where c.name == mouth.name select c;
                foreach (var temp in query.Select(c => c.gameObject) ) {
                    m_OptionList.Add(temp.name);
                    temp.SetActive(true);
                }
                break;
            }
        }

        // Special parts are always recorded but stay hidden here, with m_ViewSpecialFlag cleared.
        var specialOptions = from i in catOptionList where i.m_OptionType == CatOptionManager.PartType.SPECIAL select i;
        foreach (var temp in specialOptions) {
            m_OptionList.Add(temp.name);
            temp.gameObject.SetActive(false);

            temp.m_ViewSpecialFlag = false;
        }
    }

    /// <summary>
    /// Shows each part only if its name is in m_OptionList and gives FLOWER_BASE the flower color.
    /// MABUTA is always hidden. Nothing changes when the list is null.
    /// </summary>
    public void SetLooks( Transform option )
    {
        if( m_OptionList != null ) {
            foreach( Transform temp in option ) {
                CatOptionManager cat = temp.GetComponent<CatOptionManager>();
                if( cat != null ) {

                    // if this is "MABUTA" then set not to show
                    // cause theres a special controll for "MABUTA"

                    if (cat.name != "MABUTA") {
                        cat.gameObject.SetActive( m_OptionList.Contains(cat.name) );

                        if (cat.name == "FLOWER_BASE") {
                            cat.GetComponent<exSprite>().color = m_FlowerColor;
                        }
                    } else {

                        // this is for "MABUTA"
                        temp.gameObject.SetActive(false);
                    }

                }
            }
        }
    }

}
