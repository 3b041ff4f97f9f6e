/*
 * Edit-mode tool: ticking kick in the inspector makes the next Update count child sprites named
 * Bush0 to Bush3, grouped by name and height, and log each group's count.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BushEditor : MonoBehaviour {
	[SerializeField]
	private bool kick;
	private void Update () {
		if(!kick) {
			return;
		}
		// Cleared before the scan so it runs once per tick, although Update keeps running every
		// editor frame.
		kick = false;
		var hs = new HashSet<string>();
		var map = new Dictionary<string, int>();
		foreach(var sprite in gameObject.GetComponentsInChildren<exSprite>()) {
			var name = sprite.atlas.GetElementByGUID(sprite.textureGUID).name;
			if(name!="Bush0"&&name!="Bush1"&&name!="Bush2"&&name!="Bush3") {
				continue;
			}
			var pos = sprite.transform.position;
			int cnt;
			// Subtracting z folds depth into the key, so sprites at (0,2,1) and (0,1,0) both land
			// in height group 1.
			var pos_y = pos.y - pos.z;
			var key = string.Format("{0} {1}", name, pos_y);
			if(!map.TryGetValue(key, out cnt)) {
				map.Add(key, 0);
			}
			++map[key];
		}
		foreach(var v in hs) {
			Debug.Log(v);
		}
		foreach(var v in map) {
			Debug.Log(v.Key+" "+v.Value);
		}
	}
}
