/*
 * Unity's 2D physics messages for trigger entry, trigger exit and ongoing collision land on this
 * component and are forwarded to any registered listeners, so a listener can tell which tagged
 * collider was touched; DrawLineTool, for one, tags a finished stroke as Line.
 */
using UnityEngine;

/// <summary>
/// Tags a collider with what it is and passes its contacts on, with itself as the second
/// argument.
/// </summary>
public class ColliderMessage : MonoBehaviour
{
    public enum ColliderType
    {
        None,
        PlayerBall,
        GravitySolid,
        Coin,
        Line,
        Pig,
        DiePitfall,
    }

    public ColliderType mColliderType;

    public event ED_2Param<Collider2D, ColliderMessage> ED_TriggerEnter2D;
    public event ED_2Param<Collider2D, ColliderMessage> ED_TriggerExit2D;
    public event ED_2Param<Collision2D, ColliderMessage> ED_CollisionStay2D;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // With no subscriber the message is simply dropped; the null check keeps the raise from
        // throwing.
        if (ED_TriggerEnter2D != null)
        {
            ED_TriggerEnter2D(other, this);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (ED_TriggerExit2D != null)
        {
            ED_TriggerExit2D(other, this);
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (ED_CollisionStay2D != null)
        {
            ED_CollisionStay2D(collision, this);
        }
    }
}
