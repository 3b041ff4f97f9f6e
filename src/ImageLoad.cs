using UnityEngine;


/// <summary>
/// image_path defaults to null when the caller does not pass it.
/// </summary>
public delegate void ImageSuccess(Texture2D texture, string image_path = null);
public delegate void ImageFail(WWW www);
