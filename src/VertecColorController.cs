/*
 * Tints every vertex of this object's mesh with one serialized color, rewriting the color array
 * every frame from Update.
 */
using UnityEngine;
using System.Linq;

public class VertecColorController : MonoBehaviour
{
	[SerializeField]
	private Color m_Color = Color.white;
	
	private Mesh m_Mesh;

	public Color VertexColor{
		get{ return m_Color;}
	}

	void Awake()
	{
		//Meshを取得
		m_Mesh = this.gameObject.GetComponent<MeshFilter>().mesh;
	}

	void Update ()
	{
		//頂点色の配列を１色で埋めて設定
		m_Mesh.colors = Enumerable.Repeat(m_Color, m_Mesh.vertexCount).ToArray();
	}
}
