/*
 * Shows the rank object for the current shop level and sets the six rank titles from the keys
 * RANKTITLE1 to RANKTITLE6.
 */
using UnityEngine;

public class RankObjectManager : MonoBehaviour {

	//Rank表示名をローカライズキーから参照するためのテキスト
	public TextMeshHelper RankText1;
	public TextMeshHelper RankText2;
	public TextMeshHelper RankText3;
	public TextMeshHelper RankText4;
	public TextMeshHelper RankText5;
	public TextMeshHelper RankText6;

	//Rank表示オブジェクト群
	public GameObject[] RankObjects = new GameObject[6];

	string m_RankStringKey = "RANKTITLE";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	//ショップランクの表示とランク名の設定（元はUPdate）
	public void RankObjectUISet()
	{
		int level = ShopLevelController.GetShopLevel();
		
		//負値の時には処理をしない
		if(level < 0)
		{
			return;
		}
		
		// Every object is hidden first, so after this method only the one for the current level is
		// active.
		for(int i = 0;i < RankObjects.Length;i++)
		{
			RankObjects[i].gameObject.SetActive(false);
		}
		// The level is used directly as an index, so it must be below RankObjects.Length; level 0
		// shows the first object.
		RankObjects[level].gameObject.SetActive(true);
		
		//リソースの序数を文字列で取得した値を合成して言語変更要求
		RankText1.SetTextByKeyString(m_RankStringKey + (1),true);
		RankText2.SetTextByKeyString(m_RankStringKey + (2),true);
		RankText3.SetTextByKeyString(m_RankStringKey + (3),true);
		RankText4.SetTextByKeyString(m_RankStringKey + (4),true);
		RankText5.SetTextByKeyString(m_RankStringKey + (5),true);
		RankText6.SetTextByKeyString(m_RankStringKey + (6),true);
	}
}
