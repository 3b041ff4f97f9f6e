using UnityEngine;

/// <summary>
/// 書類を管理するスクリプト
/// </summary>
public class OrderPaperManager : MonoBehaviour {

	public int m_OrderId;

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
}
