/*
 * Shows two item sprites for a tool option and keeps each renderer hidden until its dynamic sprite
 * has loaded. ToolOptionSpriteSet picks the sprite for both from the item and starts any loads
 * still needed, while Update switches the renderers on or off every frame.
 */
using UnityEngine;

public class ToolOption : MonoBehaviour
{
    public exSprite m_ToolOption1;
    public exSprite m_ToolOption2;

    private void Start()
    {
    }

    private void Update()
    {
        if (!this.m_ToolOption1.IsLoadComplete())
        {
            this.m_ToolOption1.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            this.m_ToolOption1.GetComponent<Renderer>().enabled = true;
        }
        if (!this.m_ToolOption2.IsLoadComplete())
        {
            this.m_ToolOption2.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            this.m_ToolOption2.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Only AX10 and PICKAX10 change the sprites, to the AX and PICKAX images; any other item
    /// leaves them as they are. Sprites not yet loaded are requested at HIGH priority.
    /// </summary>
    public void ToolOptionSpriteSet(ItemList item)
    {
        if (item == ItemList.AX10)
        {
            SpriteUtility.SetItemSprite(this.m_ToolOption1, ItemList.AX, ItemMaterialType.Default);
            SpriteUtility.SetItemSprite(this.m_ToolOption2, ItemList.AX, ItemMaterialType.Default);
            if (!this.m_ToolOption1.IsLoadComplete())
            {
                this.m_ToolOption1.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);
            }
            if (!this.m_ToolOption2.IsLoadComplete())
            {
                this.m_ToolOption2.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);
            }
        }
        else if (item == ItemList.PICKAX10)
        {
            SpriteUtility.SetItemSprite(this.m_ToolOption1, ItemList.PICKAX, ItemMaterialType.Default);
            SpriteUtility.SetItemSprite(this.m_ToolOption2, ItemList.PICKAX, ItemMaterialType.Default);
            if (!this.m_ToolOption1.IsLoadComplete())
            {
                this.m_ToolOption1.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);
            }
            if (!this.m_ToolOption2.IsLoadComplete())
            {
                this.m_ToolOption2.LoadDynamicSprite(DynamicAtlas.ResourceLoader.PRIORITY.HIGH);
            }
        }
    }

    public void ToolOptionScale(Vector2 scale)
    {
        this.m_ToolOption1.scale = scale;
        this.m_ToolOption2.scale = scale;
    }
}
