using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Platform;

/// <summary>
/// Prefabs, config tables, strings, sound, ads and screen captures.
/// </summary>
public static class Common
{
    public enum AdsPosition
    {
        Bottom,
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path under parent; throws for a path with no
    /// prefab.
    /// </summary>
    public static GameObject InstantiateDump(string path, GameObject parent)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            throw new ArgumentException("No prefab at Resources path " + path);
        }
        return UnityEngine.Object.Instantiate(prefab, parent.transform);
    }

    /// <summary>
    /// Rows of the table Resources/Config/&lt;T&gt;.json, a JSON array of objects keyed by T's
    /// field names; a fresh list on every call.
    /// </summary>
    public static List<T> LoadConfig<T>()
    {
        return JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>("Config/" + typeof(T).Name).text);
    }

    /// <summary>
    /// The entry key of the string table Resources/Config/String.json, formatted with args.
    /// </summary>
    public static string GetString(string key, params object[] args)
    {
        return string.Format(JsonMapper.ToObject(Resources.Load<TextAsset>("Config/String").text)[key].ToString(), args);
    }

    public static void SetString(GameObject root, string childName, string key, object[] args)
    {
        WJUtils.FindComponent<Text>(root, childName).text = GetString(key, args);
    }

    public static void PlaySoundEffect(string name)
    {
        SoundOutput.Play(name);
    }

    public static void ShowAds(AdsPosition pos)
    {
        AdService.Show(pos.ToString());
    }

    /// <summary>
    /// Captures a w x h area of the screen at x, y.
    /// </summary>
    public static Texture2D Snapshoot(int w, int h, int x, int y)
    {
        Texture2D tex = new Texture2D(w, h);
        tex.ReadPixels(new Rect(x, y, w, h), 0, 0);
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// Renders cam into a w x h render texture and reads it into a texture.
    /// </summary>
    public static Texture2D Snapshoot(Camera cam, int w, int h)
    {
        RenderTexture rt = new RenderTexture(w, h, 24);
        cam.targetTexture = rt;
        cam.Render();
        RenderTexture.active = rt;
        Texture2D tex = Snapshoot(w, h, 0, 0);
        cam.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        return tex;
    }
}
