using UnityEngine;
using Platform;

/// <summary>
/// Lookups in a hierarchy, geometry, and the platform side.
/// </summary>
public static class WJUtils
{
    /// <summary>
    /// The component T of the first object named name, depth first in sibling order, inactive
    /// objects included; null when there is none.
    /// </summary>
    public static T FindComponent<T>(this GameObject root, string name) where T : Component
    {
        foreach (T com in root.GetComponentsInChildren<T>(true))
        {
            if (com.name == name)
            {
                return com;
            }
        }
        return null;
    }

    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name)
    {
        Transform tran = FindComponent<Transform>(root, name);
        return tran == null ? null : tran.gameObject;
    }

    /// <summary>
    /// Signed angle in degrees, -180 to 180, turning from the direction from to the direction to;
    /// counter-clockwise is positive.
    /// </summary>
    public static float CalcIncludedAngle(Vector2 from, Vector2 to)
    {
        return Vector2.SignedAngle(from, to);
    }

    public static void CallAction_Void(int actionType, string param)
    {
        ActionBridge.Call(actionType, param);
    }

    public static bool IsAdsVisible()
    {
        return AdService.IsVisible;
    }

    public static void HideAds()
    {
        AdService.Hide();
    }
}
