/*
 * Tracks the accessory instances worn by the Character on the same GameObject, keyed by prefab
 * name. Accessories come in by resource name, by a WearAccessoryInfo's list, or as a prefab; each
 * is instantiated under the character, put on a layer, and recorded in three collections that are
 * added to and removed from together. Queries walk the instance list to collect each instance's
 * wearAccessoryInfo without duplicates. UnSetSamePart and ChangeAccessory use those results to
 * remove accessories through UnsetAccessory. The Character is looked up on the first
 * SetAccessory(Accessory) call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharacterAccessoryManager : MonoBehaviour
{
	Character m_Character;
	/// <summary>
	/// These three collections change together: the name-to-instance table, the instance list in
	/// wear order, and the name-to-prefab table, all keyed by the prefab's name.
	/// </summary>
	Dictionary<string, Accessory> m_AccessoryTable = new Dictionary<string, Accessory>();
	List<Accessory> m_AccessoryList = new List<Accessory>();
	Dictionary<string, Accessory> m_AccessoryPrefabList = new Dictionary<string, Accessory>();

	public bool CanUnset()
	{
		// True as soon as at least one accessory is worn.
		return IsAnyWearing();
	}

	public void SetAccessories(List<Accessory> accessories, bool isGameLayer = true)
	{
		foreach (Accessory a in accessories) {
			SetAccessory(a, isGameLayer);
		}
	}

	public void SetAccessory(string name, bool isGameLayer = true)
	{
		// Returning here skips loading the resource for a name that is already worn.
		if (this.IsWearing(name)) {
			Debug.Log("@@@@ IsWearing " + name);
			return;
		}

		var res = AccessoryResourceHolder.I.GetAccessoryResource(name);
		Accessory gear = res.GetComponent<Accessory>();
		if (gear == null) {
			Debug.LogWarning("@@@@ " + name + " isn't contain the Accessory.");
			return;
		}
		SetAccessory(gear, isGameLayer);
	}

	public void SetWearAccessory(string name, bool isGameLayer = true)
	{
		var res = AccessoryResourceHolder.I.GetAccessoryResource(name);
		WearAccessoryInfo info = res.GetComponent<WearAccessoryInfo>();
		if (info == null) {
			Debug.LogWarning("@@@@ " + name + " isn't contain the WearAccessoryInfo.");
			return;
		}
		// Accessories from the list that are already worn are skipped by the IsWearing check in
		// SetAccessory.
		SetAccessories(info.AccessoryList, isGameLayer);
	}
	
	public void SetAccessory(Accessory accessoryPrefab, bool isGameLayer = true)
	{
		if(m_Character == null){
			m_Character = this.GetComponent<Character>();
		}
		// This check must come before the Add calls below, since Dictionary.Add throws on a
		// duplicate key after the instance was already created.
		if (IsWearing(accessoryPrefab.name)) {
			return;
		}

		var entity = (Accessory)Instantiate(accessoryPrefab);
		// Unity appends "(Clone)" to instantiated objects; stripping it makes the instance name
		// equal the table key, which ChangeAccessory relies on.
		entity.name = entity.name.Replace("(Clone)", string.Empty);

		Transform tr = entity.transform;
		tr.parent = m_Character.transform;
		tr.localPosition = Vector3.zero;

		// The layer is applied to the root here and to every descendant returned by
		// TransformUtil.FindChildRecursive.
		int layer = isGameLayer ? LayerMask.NameToLayer("Game") : LayerMask.NameToLayer("Nyanko UI");
		entity.gameObject.layer = layer;
		foreach( var t in TransformUtil.FindChildRecursive(entity.transform) ) {
			t.gameObject.layer = layer;
		}

		m_AccessoryTable.Add(accessoryPrefab.name, entity);
		m_AccessoryList.Add(entity);
		m_AccessoryPrefabList.Add(accessoryPrefab.name, accessoryPrefab);
	}

	public void UnsetAccessory(string name)
	{
		Accessory entity;
		if (m_AccessoryTable.TryGetValue(name, out entity) == false) {
			return;
		}

		// The entry leaves all three collections before the GameObject is destroyed.
		m_AccessoryList.Remove(entity);
		m_AccessoryTable.Remove(name);
		m_AccessoryPrefabList.Remove(name);
		Destroy(entity.gameObject);
	}

	public void UnSetAccessoryAll() {
		// Keys are copied first because UnsetAccessory removes from the table, and changing a
		// Dictionary while enumerating its Keys throws.
		var names = new string[m_AccessoryTable.Count];
		int i = 0;
		foreach (var name in m_AccessoryTable.Keys)
		{
			names[i++] = name;
		}
		foreach (var name in names)
		{
			this.UnsetAccessory(name);
		}
	}

	public bool IsWearing(string name)
	{
		return m_AccessoryTable.ContainsKey(name);
	}

	public bool HasSpecialMotion()
	{
		foreach (Accessory accessory in this.m_AccessoryList) {
			// Returns true on the first worn accessory whose info has a special motion.
			if(accessory.wearAccessoryInfo.SpecialMotion != CharaAnime.None){
				return true;
			}
		}
		return false;
	}

	public List<WearAccessoryInfo> GetWearAccessoryInfos()
	{
		var wearInfoList = new List<WearAccessoryInfo>();
		foreach (Accessory accessory in this.m_AccessoryList) {
			// Several accessories that share one info add it only once.
			if(!wearInfoList.Contains(accessory.wearAccessoryInfo)){
				wearInfoList.Add(accessory.wearAccessoryInfo);
			}
		}
		return wearInfoList;
	}

	public List<WearAccessoryInfo> GetSpecialMotions()
	{
		var wearInfoList = new List<WearAccessoryInfo>();
		foreach (Accessory accessory in this.m_AccessoryList) {
			if(accessory.wearAccessoryInfo.SpecialMotion == CharaAnime.None){
				continue;
			}
			if(!wearInfoList.Contains(accessory.wearAccessoryInfo)){
				wearInfoList.Add(accessory.wearAccessoryInfo);
			}
		}
		return wearInfoList;
	}

	public void ChangeAccessory(Vector3 catpos)
	{
		// Picks the first accessory in wear order, or null when none is worn.
		var firstGear = GetAccessoryList().FirstOrDefault(_ => true);
		if(firstGear != null) {
			var itemName = firstGear.name.Replace("(Clone)", string.Empty);

			// The item name gets a "WEAR" prefix, so an accessory named "Hat" looks up "WEARHat";
			// the item is reposited at catpos before the accessory is removed.
			GameController.sInstance.AccessoryReposit (
				GameController.GetItemNameByName("WEAR" + itemName),
				catpos);
			UnsetAccessory(itemName);
		}
	}

	bool IsAnyWearing()
	{
		return  m_AccessoryTable.Count > 0;
	}

	public List<Accessory> GetAccessoryList()
	{
		return m_AccessoryList;
	}
	public List<Accessory> GetAccessoryPrefabList()
	{
		// Dictionary value order is unspecified, so this need not match the wear order of
		// GetAccessoryList.
		return m_AccessoryPrefabList.Values.ToList();
	}
	public int[] GetWearAccessoryInfoIds()
	{
		// Keyed by the info's name, so accessories sharing one info yield a single id.
		var wearInfoKeyValue = new Dictionary<string, WearAccessoryInfo>();
		foreach(Accessory accessory in m_AccessoryList) {
			if(accessory == null) {
				Debug.LogError("@@@ accessory is null.");
			}
			Debug.Log("@@@@ " + accessory.name);
			Debug.Log("@@@@@ " + accessory.wearAccessoryInfo);
			Debug.Log("@@@@@@ " + accessory.wearAccessoryInfo.name);
			if(wearInfoKeyValue.ContainsKey(accessory.wearAccessoryInfo.name)) {
				continue;
			}
			wearInfoKeyValue.Add(accessory.wearAccessoryInfo.name, accessory.wearAccessoryInfo);
		}
		int[] wearInfoId = new int[wearInfoKeyValue.Count];
		int n = 0;
		foreach(WearAccessoryInfo wearInfo in wearInfoKeyValue.Values) {
			// Each id is offset from AccessoryUtil.BEGIN_ITEM_ID; for example, an item value of
			// 105 with a begin id of 100 gives 5.
			wearInfoId[n] = (int)(wearInfo.ToItemList()) - AccessoryUtil.BEGIN_ITEM_ID;
			n++;
		}
		return wearInfoId;
	}


	public void SetLayer(string layerName)
	{
		int layer = LayerMask.NameToLayer( layerName );
		foreach( var pair in m_AccessoryTable ) {
			_SetLayer( pair.Value.transform, layer );
		}
	}

	private void _SetLayer( Transform t, int n )
	{
		// Recurses into each child and its descendants; the transform passed in keeps its own
		// layer.
		foreach( Transform c in t ) {
			c.gameObject.layer = n;
			this._SetLayer( c, n );
		}
	}

	/// <summary>
	/// Set the accessory of the wear for each unset of the parts are the same.
	/// </summary>
	/// <param name="nextWearInfo">Set a worn of accessories.</param>
	public void UnSetSamePart(WearAccessoryInfo nextWearInfo)
	{
		var sameParts = new List<WearAccessoryInfo>();
		var wearAccessoryInfoList = GetWearAccessoryInfos();
		// For each region the incoming info touches, every worn info touching that region is
		// collected. One info can be added several times, which is harmless because UnsetAccessory
		// returns early for names already removed.
		if(AccessoryPartUtil.IsHeadContain(nextWearInfo.Part)) {
			foreach(WearAccessoryInfo wearAccessoryInfo in wearAccessoryInfoList) {
				if(AccessoryPartUtil.IsHeadContain(wearAccessoryInfo.Part)) {
					sameParts.Add(wearAccessoryInfo);
				}
			}
		}
		if(AccessoryPartUtil.IsEyeContain(nextWearInfo.Part)) {
			foreach(WearAccessoryInfo wearAccessoryInfo in wearAccessoryInfoList) {
				if(AccessoryPartUtil.IsEyeContain(wearAccessoryInfo.Part)) {
					sameParts.Add(wearAccessoryInfo);
				}
			}
		}
		if(AccessoryPartUtil.IsMouthContain(nextWearInfo.Part)) {
			foreach(WearAccessoryInfo wearAccessoryInfo in wearAccessoryInfoList) {
				if(AccessoryPartUtil.IsMouthContain(wearAccessoryInfo.Part)) {
					sameParts.Add(wearAccessoryInfo);
				}
			}
		}
		if(AccessoryPartUtil.IsBodyUpContain(nextWearInfo.Part)) {
			foreach(WearAccessoryInfo wearAccessoryInfo in wearAccessoryInfoList) {
				if(AccessoryPartUtil.IsBodyUpContain(wearAccessoryInfo.Part)) {
					sameParts.Add(wearAccessoryInfo);
				}
			}
		}
		if(AccessoryPartUtil.IsBodyDownContain(nextWearInfo.Part)) {
			foreach(WearAccessoryInfo wearAccessoryInfo in wearAccessoryInfoList) {
				if(AccessoryPartUtil.IsBodyDownContain(wearAccessoryInfo.Part)) {
					sameParts.Add(wearAccessoryInfo);
				}
			}
		}
		foreach(WearAccessoryInfo wearAccessoryInfo in sameParts) {
			wearAccessoryInfo.AccessoryList.ForEach(gear=>{
				// Removes by the prefab names listed in the info, which match the table keys.
				this.UnsetAccessory(gear.name);
			});
		}
	}
}
