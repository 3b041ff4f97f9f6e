/*
 * Tints the sprites of a placement arrow's "Grid" white when the object can be placed and red when
 * it cannot.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssistArrow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both branches are identical except for the final color.
    /// </summary>
    public void ColorChange(bool canput)
    {
        List<Transform> allChild = new List<Transform>();
        List<Transform> allExSpriteChild = new List<Transform>();
        Transform grid = null;

        if (canput)
        {
            foreach (Transform child in transform)
            {
                allChild.Add(child);
            }

            // With several active children, the last one decides: an active child without a "Grid"
            // child sets grid back to null, even after an earlier child found one.
            for (int i = 0; i < allChild.Count; i++)
            {
                if (allChild[i].gameObject.activeSelf)
                {
                    grid = allChild[i].FindChild("Grid");
                }
            }

            // Only the grid itself and its direct children are collected, so deeper descendants
            // are not tinted.
            if (grid != null)
            {
                allExSpriteChild.Add(grid);

                foreach (Transform child in grid)
                {
                    allExSpriteChild.Add(child);
                }
            }                

            for(int i = 0; i < allExSpriteChild.Count; i++)
            {
                // Transforms without an exSprite component are skipped.
                exSprite item = allExSpriteChild[i].GetComponent<exSprite>();
                if(item != null)
                {
                    item.color = Color.white;
                }
            }
        }
        else
        {
            foreach (Transform child in transform)
            {
                allChild.Add(child);
            }

            for (int i = 0; i < allChild.Count; i++)
            {
                if (allChild[i].gameObject.activeSelf)
                {
                    grid = allChild[i].FindChild("Grid");
                }
            }

            if (grid != null)
            {
                allExSpriteChild.Add(grid);

                foreach (Transform child in grid)
                {
                    allExSpriteChild.Add(child);
                }
            }

            for (int i = 0; i < allExSpriteChild.Count; i++)
            {
                exSprite item = allExSpriteChild[i].GetComponent<exSprite>();
                if (item != null)
                {
                    item.color = Color.red;
                }
            }
        }
    }
}
