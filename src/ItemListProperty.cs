/// <summary>
/// Inspector view of an item id (FruitManager/ExperienceStar.m_GrowItem). The code casts it to and from
/// ItemList, so its values are ItemList's ids.
/// </summary>
public enum ItemListProperty
{
}
