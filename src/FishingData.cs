/// <summary>
/// Defines fish rarity grades from SS to E, and fishing achievement kinds.
/// </summary>
public enum FishRare
{
    SS,
    S,
    A,
    B,
    C,
    D,
    E
}

public enum FishingAchievementType
{
    NONE = -1,
    SCALE = 0,
    COUNT = 1,
    ROD = 2,
    NOMISS = 3,
}
