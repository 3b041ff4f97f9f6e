/*
 * On Start, sets this object's mesh UVs to the four corners of the full texture, which needs a
 * mesh with exactly four vertices.
 */
using DynamicAtlas;
using System;
using UnityEngine;

public class HalfTexture : MonoBehaviour
{
	public Camera m_MainCamera;

	private void Start()
	{
		this.Half();
	}

	private void Update()
	{
	}

	private void Half()
	{
		MeshFilter component = base.gameObject.GetComponent<MeshFilter>();
		// Reading mesh gives this filter its own copy, so the shared mesh is left unchanged.
		component.mesh.uv = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(1f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f)
		};
	}

	private void check()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector2 vector = Input.mousePosition;
			Ray ray = this.m_MainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit))
			{
				MeshFilter component = raycastHit.transform.GetComponent<MeshFilter>();
			}
		}
	}
}
