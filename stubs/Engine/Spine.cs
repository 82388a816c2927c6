// Spine 运行时替身（Spine、Spine.Unity）：骨骼动画的数据与状态，只有脚本调用的成员；不做渲染。
// Stand-in for the Spine runtime: SkeletonAnimation, skeleton data with named animations and their durations.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; } = new List<Animation>();
        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);
    }

    public class Skeleton
    {
        public SkeletonData Data { get; } = new SkeletonData();
        // 不做渲染：换附件没有可见的效果
        public void SetAttachment(string slotName, string attachmentName) { }
    }

    public class AnimationState
    {
        /// <summary>
        /// Does nothing and returns nothing here. Spine's runtime returns a TrackEntry, queues the
        /// animation on the track, and throws for an unknown animation name.
        /// </summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop) { }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        AnimationState stateValue;
        public AnimationState state => stateValue ??= new AnimationState();
        internal override void CopyFrom(Component source, System.Func<object, object> map)
        {
            base.CopyFrom(source, map);
            skeleton.Data.Animations.AddRange(((SkeletonAnimation)source).skeleton.Data.Animations);
        }
    }
}
