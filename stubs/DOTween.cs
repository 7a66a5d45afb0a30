// Small working replacement for DOTween (namespace DG.Tweening), which no registry here serves: own
// code with only the members the scripts call. A tween moves one axis of a Transform linearly from the
// value it finds when made to endValue; the Unity stand-in's frame loop advances it once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Yoyo }

    public class Tween
    {
        readonly Action<float> apply;
        readonly float from, to, duration;
        float elapsed;
        int loops = 1;
        internal object id;

        internal Tween(float from, float to, float duration, Action<float> apply)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        /// <summary>Yoyo: every second loop goes back from endValue to the start.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween SetId(object id)
        {
            this.id = id;
            return this;
        }

        /// <summary>Advances the tween and applies its value; true once all its loops are done.</summary>
        internal bool Advance(float deltaTime)
        {
            elapsed = Math.Min(elapsed + deltaTime, duration * loops);
            var loop = Math.Min((int)(elapsed / duration), loops - 1);
            var part = (elapsed - loop * duration) / duration;
            apply(loop % 2 == 0 ? from + (to - from) * part : to + (from - to) * part);
            return elapsed >= duration * loops;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Stops the tweens of that id; where they stand, or at their end when complete.</summary>
        public static void Kill(object id, bool complete)
        {
            foreach (var tween in tweens.FindAll(t => Equals(t.id, id)))
            {
                if (complete) tween.Advance(float.MaxValue);
                tweens.Remove(tween);
            }
        }

        internal static void Update(float deltaTime) => tweens.RemoveAll(t => t.Advance(deltaTime));
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform t, float endValue, float duration) =>
            new Tween(t.position.x, endValue, duration, v => t.position = new Vector3(v, t.position.y, t.position.z));

        public static Tween DOMoveY(this Transform t, float endValue, float duration) =>
            new Tween(t.position.y, endValue, duration, v => t.position = new Vector3(t.position.x, v, t.position.z));

        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration) =>
            new Tween(t.localPosition.x, endValue, duration, v => t.localPosition.x = v);

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration) =>
            new Tween(t.localPosition.y, endValue, duration, v => t.localPosition.y = v);

        public static Tween DOLocalMoveZ(this Transform t, float endValue, float duration) =>
            new Tween(t.localPosition.z, endValue, duration, v => t.localPosition.z = v);
    }
}
