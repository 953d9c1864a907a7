// Stand-in for spine-unity's Spine.Unity.SkeletonGraphic (not Spine's code): a UI Graphic that steps its AnimationState each frame; it draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;

        [System.NonSerialized] private Spine.AnimationState state;
        [System.NonSerialized] private Skeleton skeleton;

        /// <summary>Made on first use (Unity's Awake would have made it).</summary>
        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                    Initialize(false);
                return state;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (skeleton == null)
                    Initialize(false);
                return skeleton;
            }
        }

        public void Clear()
        {
            skeleton = null;
            state = null;
        }

        /// <summary>Makes a new skeleton and animation state (when none exists or overwrite is set) and starts the starting animation.</summary>
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
                return;
            skeleton = new Skeleton();
            state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation))
                state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public void UpdateMesh()
        {
        }

        public virtual void Update()
        {
            if (!freeze)
                Update(Time.deltaTime);
        }

        public virtual void Update(float deltaTime)
        {
            AnimationState.Update(deltaTime * timeScale);
        }
    }
}
