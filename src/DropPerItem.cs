/*
 * Mutable record for one drop entry: a chance value, the item that drops and how many of it.
 */
using UnityEngine;

public class DropPerItem
{
    private int per;            //出現確率
    private ItemList item;      //出現アイテム
    private int quantity;       //出現量

    /// <summary>
    /// Leaves per and quantity at zero and item at its default until the setters are used.
    /// </summary>
    public DropPerItem()
    {
    }
    public DropPerItem(int per, ItemList item, int quantity)
    {
        this.per = per;
        this.item = item;
        this.quantity = quantity;
    }
    public int Per
    {
        set { per = value; }
        get { return per; }
    }

    public ItemList Item
    {
        set { item = value; }
        get { return item; }
    }

    /// <summary>
    /// Qua reads and writes the quantity field.
    /// </summary>
    public int Qua
    {
        set { quantity = value; }
        get { return quantity; }
    }
}
