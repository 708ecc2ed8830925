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
    /// Captures a w x h area of the screen at x, y. Nothing is rendered here, so the capture is
    /// blank.
    /// </summary>
    public static Texture2D Snapshoot(int w, int h, int x, int y)
    {
        return new Texture2D(w, h);
    }

    /// <summary>
    /// Renders cam into a w x h texture. Nothing is rendered here, so the capture is blank.
    /// </summary>
    public static Texture2D Snapshoot(Camera cam, int w, int h)
    {
        return new Texture2D(w, h);
    }
}
