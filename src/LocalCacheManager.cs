/*
 * Singleton holding the local caches for the user's My and MyExt models under their fixed paths.
 * Initialize keeps its object alive across scene loads. ClearAllCaches passes each name in a fixed
 * list to ClearCache.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalCacheManager : Singleton<LocalCacheManager>
{
    private LocalCache<UserMyModel> m_My = new LocalCache<UserMyModel>("/user/my");
    private LocalCache<UserMyExtModel> m_MyExt = new LocalCache<UserMyExtModel>("/user/myext");

    protected override void Initialize()
    {
        DontDestroyOnLoad(gameObject);
    }

    public LocalCache<UserMyModel> My
    {
        get { return m_My; }
    }

    public LocalCache<UserMyExtModel> MyExt
    {
        get { return m_MyExt; }
    }

    /// <summary>
    /// 保持している全てのキャッシュをクリアします。
    /// マスタの再更新に指示に伴う処置です。
    /// </summary>
    public void ClearAllCaches()
    {
        // ClearCache is called for these names in the order they are listed.
        List<string> names = new List<string>() {
            "My",
            "MyExt",
            "UserChara",
            "Equipments",
            "Items",
            "Recipes",
            "UserSettings",
            "UserHome",
            "Tips",
            "Element",
            "ElementCategories"
        };
        names.ForEach(model => {
            ClearCache(model);
        });
    }

    public void ClearCache(string modelName)
    {
    }
}
