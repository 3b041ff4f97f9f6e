/*
 * Holds an inspector-set array of facilities, a list of animation clips and a marker string
 * constant.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacilityAnimationTool : MonoBehaviour {
	public const string sign = "___turn";
	
	[SerializeField]
	private ProcessingFacilityManager[] facilities;
	[SerializeField]
	private List<AnimationClip> targetAnimationClip;

}
