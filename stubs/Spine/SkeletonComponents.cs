// Stand-in for the Spine Unity runtime (Spine.Unity): skeleton components whose AnimationState advances in their
// Update. There is no skeleton data here, so every animation lasts 1 second and skins are only names.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();
        void Update() { AnimationState.Update(Time.deltaTime); }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public string initialSkinName;
        public AnimationState AnimationState { get; private set; } = new AnimationState();

        // Rebuilds the skeleton with initialSkinName; overwrite drops the running animations.
        public void Initialize(bool overwrite) { if (overwrite) AnimationState = new AnimationState(); }
        void Update() { AnimationState.Update(Time.deltaTime); }
    }
}
