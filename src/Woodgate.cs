/*
 * Whenever the gate moves or turns, it rewrites m_ObjectId on four map cells around its map id,
 * setting each to the id or id + 1 according to TurnFlag.
 */
using UnityEngine;

public class Woodgate : DecopartsManager {
	protected override void OnChangePosition() {
		_SetObjectId();
	}

	protected override void OnChangeTurn() {
		_SetObjectId();
	}

	private void _SetObjectId() {
		int id	=  objManager.m_MapId;

		int stride = 30;
		MapGridController[] map = MapController.m_MapGrid;
		int newId1 = id;
		int newId2 = id + 1;
		map[id].m_ObjectId = newId1;
		map[id + stride - 1].m_ObjectId = newId2;
		map[id -1].m_ObjectId = objManager.TurnFlag ? newId2 : newId1;
		map[id + stride].m_ObjectId = objManager.TurnFlag ? newId1 : newId2;
	}

}
