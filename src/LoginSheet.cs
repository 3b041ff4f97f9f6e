/*
 * Holds inspector references and colours for a login sheet's stars, base and number text; Start
 * and Update are empty.
 */
using UnityEngine;

public class LoginSheet : MonoBehaviour {

	public GameObject m_StarObjectsRoot;
	public GameObject m_SheetBase;
	public TextMesh m_SheetNumber;
	
	public enum SheetType
	{
		FIRST,
		SECOND,
		THIRD,
		NONE
	}
	
	public SheetType m_SheetType;
	
	public Color m_StarColor;
	public Color m_SheetBaseColor;
	public Color m_NumberColor;
	
	void Start () {
	
	}
	
	void Update () {
		
	}
}
