using UnityEngine;

/// <summary>
/// One coin let out by the coin dispenser. Its collider is a child carrying ColliderMessage Coin,
/// so the pig and the border remove the whole coin through the collider's parent.
/// </summary>
public class ObjectCoin : MonoBehaviour
{
    /// <summary>
    /// The coin starts at the dispenser's centre and falls out of its opened bottom.
    /// </summary>
    public static ObjectCoin Create(ObjectFallCoin owner, RectTransform parent)
    {
        return Common.InstantiateDump("UI/Prefab/Object/Object_Coin", parent.gameObject).GetComponent<ObjectCoin>();
    }
}
