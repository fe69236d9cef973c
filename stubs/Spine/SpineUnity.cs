// Stand-in for the Spine runtime's Unity components (namespace Spine.Unity): a skeleton driven by
// Mecanim, a skeleton animated in the scene and one drawn on the UI.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// Its animations come from the Animator, so it advances nothing itself.
    /// </summary>
    public class SkeletonMecanim : MonoBehaviour
    {
        public Skeleton skeleton;

        public void Initialize(SkeletonData data)
        {
            skeleton = new Skeleton(data);
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton;
        public AnimationState AnimationState { get; private set; }

        public void Initialize(SkeletonData data)
        {
            skeleton = new Skeleton(data);
            AnimationState = new AnimationState(data);
        }

        public void ClearState()
        {
            AnimationState.ClearTracks();
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public Skeleton Skeleton { get; set; }
        public SkeletonData SkeletonData { get; private set; }
        public AnimationState AnimationState { get; private set; }

        public void Initialize(SkeletonData data)
        {
            SkeletonData = data;
            Skeleton = new Skeleton(data);
            AnimationState = new AnimationState(data);
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
