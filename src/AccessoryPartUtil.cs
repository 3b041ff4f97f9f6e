// アクセサリーが装着できる場所を格納してるフィールド
public static class AccessoryPartUtil
{
    // もっとも優先度が高い(メインになる)パーツを返す。
    public static AccessoryPart GetMainPart(AccessoryPart parts)
    {
        // Priority is HEAD, EYE, MOUTH, BODYUP, then BODYDOWN. For example, HEAD combined with
        // MOUTH gives HEAD, and a value with none of these bits gives NONE.
        if (IsHeadContain(parts))
        {
            return AccessoryPart.HEAD;
        }
        if (IsEyeContain(parts))
        {
            return AccessoryPart.EYE;
        }
        if (IsMouthContain(parts))
        {
            return AccessoryPart.MOUTH;
        }
        if (IsBodyUpContain(parts))
        {
            return AccessoryPart.BODYUP;
        }
        if (IsBodyDownContain(parts))
        {
            return AccessoryPart.BODYDOWN;
        }

        return AccessoryPart.NONE;
    }

    // 等しいパーツ
    public static bool IsHeadContain(AccessoryPart part)
    {
        // True when every bit of HEAD is set in part, so a combined value passes as long as it
        // includes HEAD; the checks below work the same way.
        return ((part & AccessoryPart.HEAD) == AccessoryPart.HEAD);
    }
    public static bool IsEyeContain(AccessoryPart part)
    {
        return ((part & AccessoryPart.EYE) == AccessoryPart.EYE);
    }
    public static bool IsMouthContain(AccessoryPart part)
    {
        return ((part & AccessoryPart.MOUTH) == AccessoryPart.MOUTH);
    }
    public static bool IsBodyUpContain(AccessoryPart part)
    {
        return ((part & AccessoryPart.BODYUP) == AccessoryPart.BODYUP);
    }
    public static bool IsBodyDownContain(AccessoryPart part)
    {
        return ((part & AccessoryPart.BODYDOWN) == AccessoryPart.BODYDOWN);
    }
}
