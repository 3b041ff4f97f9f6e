/*
 * Moves the text rows and color-variation sprites whenever the color-variation locator is shown or
 * hidden. The check runs every frame, but positions are written only on a change.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessorySubContentsPosSetter : MonoBehaviour {

	[SerializeField]
	private List<Vector3> ROW_POSITION;

	[SerializeField]
	private List<Vector3> COL_POSITION;

	[SerializeField]
	private List<TextMeshHelper> m_TextContents;

    [SerializeField]
    private GameObject m_ColorVariationLocater;

    [SerializeField]
    private List<exSprite> m_ColorVariations;

    /// <summary>
    /// Records which layout was last applied, so a transition is detected once instead of the
    /// positions being rewritten every frame.
    /// </summary>
    private bool m_IsColorVariationLocaterActived = false;

	private void Update () {
        // When the locator appears it takes the first row slot, the first two texts shift down one
        // slot, and the third text is hidden. ROW_POSITION, COL_POSITION and both lists need at
        // least three entries.
        if(m_ColorVariationLocater.activeSelf && !m_IsColorVariationLocaterActived)
        {
            m_ColorVariationLocater.transform.localPosition = ROW_POSITION[0];
            m_TextContents[0].transform.localPosition = ROW_POSITION[1];
            m_TextContents[1].transform.localPosition = ROW_POSITION[2];
            m_TextContents[2].gameObject.SetActive(false);

            m_ColorVariations[0].transform.localPosition = COL_POSITION[0];
            m_ColorVariations[1].transform.localPosition = COL_POSITION[1];
            m_ColorVariations[2].transform.localPosition = COL_POSITION[2];

            m_IsColorVariationLocaterActived = true;
        }
        // Restores each text to its own row and shows the third again; the color-variation
        // positions are the same in both layouts.
        if (!m_ColorVariationLocater.activeSelf && m_IsColorVariationLocaterActived)
        {
            m_TextContents[0].transform.localPosition = ROW_POSITION[0];
            m_TextContents[1].transform.localPosition = ROW_POSITION[1];
            m_TextContents[2].transform.localPosition = ROW_POSITION[2];
            m_TextContents[2].gameObject.SetActive(true);

            m_ColorVariations[0].transform.localPosition = COL_POSITION[0];
            m_ColorVariations[1].transform.localPosition = COL_POSITION[1];
            m_ColorVariations[2].transform.localPosition = COL_POSITION[2];

            m_IsColorVariationLocaterActived = false;
        }
    }
}
