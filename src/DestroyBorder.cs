/*
 * Sorts whatever enters this border's trigger by its collider type, then removes the object or
 * reports a dead pig.
 */
using UnityEngine;

public class DestroyBorder: MonoBehaviour {
    private void Awake() {
        ColliderMessage mColliderMessage = gameObject.GetComponent<ColliderMessage>();
        // Needs a ColliderMessage on this same object to subscribe.
        mColliderMessage.ED_TriggerEnter2D += OnColliderMessageEnter;
    }

    private void OnColliderMessageEnter(Collider2D ball, ColliderMessage p2) {
        ColliderMessage mColliderMessage = ball.gameObject.GetComponent<ColliderMessage>();

        if (mColliderMessage != null) {
            if (mColliderMessage.mColliderType == ColliderMessage.ColliderType.GravitySolid || mColliderMessage.mColliderType == ColliderMessage.ColliderType.Coin) {
                // Removes the parent, so these colliders must sit on a child object.
                Destroy(ball.transform.parent.gameObject);
            } else if (mColliderMessage.mColliderType == ColliderMessage.ColliderType.Line) {
                Destroy(ball.gameObject);
            } else if (mColliderMessage.mColliderType == ColliderMessage.ColliderType.Pig) {
                // Pigs are not destroyed here; their death is only reported, and only when a
                // LevelUI instance exists.
                if (LevelUI.Inst != null) {
                    LevelUI.Inst.PigDead();
                }
            }
        }
    }
}
