using UnityEngine;
using DG.Tweening;

/// <summary>
/// Opens panels from prefabs under Resources.
/// </summary>
public static class PanelManager
{
    public enum CloseType
    {
        None,
    }

    /// <summary>
    /// Instantiates the prefab at resPath under parent (its Awake runs), then calls callback with
    /// the panel before returning it, so the panel's Start sees what the callback set. With
    /// CloseType.None the panel closes with no effect, so the arguments after callback go unused.
    /// </summary>
    public static T Create<T>(string resPath, GameObject parent, ED_1Param<T> callback, CloseType closeType = CloseType.None, float time = 0.3f, Ease ease = Ease.InOutSine, ED_Void closeCallback = null, int layer = 0) where T : EffectWidget
    {
        T panel = Common.InstantiateDump(resPath, parent).GetComponent<T>();
        if (callback != null)
        {
            callback(panel);
        }
        return panel;
    }
}
