/*
 * Methods called from animation events of a RockStar object. Start takes the RockManager from the
 * parent. AddItemEffect spawns its get-item UI at the item's screen position and then hides the
 * world item.
 */
using UnityEngine;


/// <summary>
///  RockStarGetItemのAnimation用Method.
/// </summary>
public class RockStarGetItemAnimationHelper : MonoBehaviour
{
	private RockManager m_RockStar;
	
	// Use this for initialization
	private void Start ()
	{
		m_RockStar = transform.parent.GetComponent<RockManager>();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
	
	/// <summary>
	/// 業務レベルアップボタンから呼び出されるなかれ. Animationで使われてるので.
	/// </summary>
	private void NormalAnimation()
	{
		// Plays the clip named RockStar followed by this object's name, so an object named A plays
		// RockStarA.
		gameObject.GetComponent<Animation>().Play("RockStar"+name);
	}
	
	private void AddItemEffect()
	{
		if(m_RockStar != null)
		{
			Transform parentObj = null;

			ItemListParam param = GameController.sInstance.m_ItemList;

			// Decoration, non-season and season shop items go to the shop icon, and all other
			// types go to the shutter icon.
			if(param.Param[(int)m_RockStar.m_RockStarItem].ShopType == ShopType.DECORATION
				|| param.Param[(int)m_RockStar.m_RockStarItem].ShopType == ShopType.NONSEASON
			    || param.Param[(int)m_RockStar.m_RockStarItem].ShopType == ShopType.SEASON)
			{
				parentObj = UIController.sInstance.m_ShopIcon.transform; 
			}
			else
			{
				parentObj = UIController.sInstance.m_ShutterIcon;
			}
			
			GameObject childObj = (GameObject)GameObject.Instantiate(m_RockStar.m_GetUIItem);
			childObj.transform.parent = parentObj;
			
			Vector3 worldPosition = GameController.sInstance.m_MainCamera.WorldToScreenPoint(m_RockStar.m_LocalItem.transform.position);
			childObj.transform.position = UIController.sInstance.m_UICamera.ScreenToWorldPoint(new Vector3(worldPosition.x,worldPosition.y,0));
			// After projecting, local z is forced to 1 while x and y keep their projected values.
			childObj.transform.localPosition = new Vector3(childObj.transform.localPosition.x,childObj.transform.localPosition.y,1);

			childObj.GetComponent<UIGetItemAnimation>().SetItemSprite(m_RockStar.m_RockStarItem);

			m_RockStar.m_LocalItem.gameObject.SetActive(false);
		}
		else
		{
			// Without a RockManager on the parent, the helper destroys its own object instead.
			GameObject.Destroy(gameObject);
		}
	}
}
