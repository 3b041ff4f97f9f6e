/*
 * Button that scrolls a target dialog to a given transform, and that dims and disables itself
 * until the player reaches the unlock level. The level is cached so colours and the collider are
 * updated only when the level changes.
 */
using UnityEngine;

public class DialogTabJumper : MonoBehaviour {

    [SerializeField]
    DialogBase m_TargetDialog;
    [SerializeField]
    Transform m_TargetTransform;
    [SerializeField]
    float m_Offset;
    [SerializeField]
    int m_UnlockLevel;
    [SerializeField]
    exSprite[] m_Sprites;
    [SerializeField]
    TextMeshHelper m_Text;
    [SerializeField]
    BoxCollider m_Collider;
    [SerializeField]
    float m_DisableAlpha = 125f;
    [SerializeField]
    float m_EnableAlpha = 255f;

    /// <summary>
    /// Starts at zero, so the first Update refreshes the look unless the player level is also zero.
    /// </summary>
    private int m_CachedCurrentLevel;

    void Update()
    {
        if (m_CachedCurrentLevel != PlayerController.GetLevel())
        {
            m_CachedCurrentLevel = PlayerController.GetLevel();

            foreach (var sprite in m_Sprites)
            {
                Color color = sprite.color;
                // The inspector alphas use a 0 to 255 scale and are divided by 255 here, so the
                // default 125 becomes about 0.49.
                sprite.color = IsEnableButton() ?
                    new Color(color.r, color.g, color.b, m_EnableAlpha / 255) : new Color(color.r, color.g, color.b, m_DisableAlpha / 255);
            }

            {
                Color color = m_Text.Color;
                m_Text.SetColor(IsEnableButton() ?
                    new Color(color.r, color.g, color.b, 255) : new Color(color.r, color.g, color.b, m_DisableAlpha / 255));
                m_Collider.enabled = IsEnableButton();
            }
        }
    }

    void ButtonReleased()
    {
        RequestAutoScroll();
    }

    public void RequestAutoScroll()
    {
        m_TargetDialog.StartAutoScroll(m_TargetTransform.position, m_Offset, () => {});
    }

    bool IsEnableButton()
    {
        return (m_UnlockLevel <= PlayerController.GetLevel());
    }
}
