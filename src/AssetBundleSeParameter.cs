/*
 * Loads sound-effect clips from a resource bundle named "se_" plus CHARA_NAME through
 * ResourceManager. Subclasses set CHARA_NAME per character. GetClip returns null when the bundle,
 * the clip name or an AudioClip is missing.
 */
using UnityEngine;
using System.IO;

public class AssetBundleSEParameter : SEParameter
{
    private const string ASSETBUNDLE_PREFIX = "se_";

    public virtual string ROOT_PATH
    {
        get { return "Assets/Brarovik/Art/" + RESOURCE_BASE_PATH; }
    }

    public virtual string RESOURCE_BASE_PATH
    {
        get { return "Sound/SE"; }
    }

    // 動物ごとに継承して自分のキャラ名をセットしてください.
    public virtual string CHARA_NAME
    {
        get { return string.Empty; }
    }

    public string ASSETBUNDLE_URL
    {
        get { return ASSETBUNDLE_PREFIX + CHARA_NAME; }
    }

    public override AudioClip GetClip(string path)
    {
        string resourceName = ASSETBUNDLE_PREFIX + CHARA_NAME;
        ResourceHolder resourceHolder = Singleton<ResourceManager>.I.GetResource(resourceName);
        if (resourceHolder == null)
        {
            return null;
        }

        // Only the file name is used to find the clip, so "Sound/SE/jump.wav" looks up "jump.wav"
        // with its extension kept.
        string clipName = Path.GetFileName(path);
        if (!resourceHolder.Contains(clipName))
        {
            return null;
        }

        AudioClip clip = (resourceHolder.Load(clipName) as AudioClip);
        if (clip == null)
        {
            return null;
        }

        return clip;
    }
}
