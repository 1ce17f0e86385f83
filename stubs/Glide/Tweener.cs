// A small replacement for the Glide tween library, which no registry serves, written from its
// callers here: a tween moves float fields and properties of a target linearly, and the tweener
// drives its tweens on each Update.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Glide
{
    public class Tweener
    {
        private List<Tween> tweens = new List<Tween>();

        public Tween Tween(object target, object dests, float duration, float delay)
        {
            Tween tween = new Tween(target, dests, duration, delay);
            tweens.Add(tween);
            return tween;
        }

        // Tweens started from a handler run from the next Update on; cancelled ones stop at once.
        public void Update(float elapsed)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && tween.Advance(elapsed))
                {
                    tweens.Remove(tween);
                }
            }
        }

        public void Resume()
        {
            // Nothing here pauses a tween, so there is nothing to resume.
        }

        // Drops every tween without completing it.
        public void Cancel()
        {
            tweens.Clear();
        }
    }

    public class Tween
    {
        private object target;
        private List<MemberInfo> members = new List<MemberInfo>();
        private List<float> starts = new List<float>();
        private List<float> ends = new List<float>();
        private float duration;
        private float delay;
        private float time;
        private Action updateCallback;
        private Action completeCallback;

        // Each member of dests names a member of target and the value that it moves to.
        internal Tween(object target, object dests, float duration, float delay)
        {
            this.target = target;
            this.duration = duration;
            this.delay = delay;
            foreach (PropertyInfo dest in dests.GetType().GetProperties())
            {
                MemberInfo member = (MemberInfo)target.GetType().GetProperty(dest.Name) ?? target.GetType().GetField(dest.Name);
                members.Add(member);
                starts.Add(Convert.ToSingle(member is PropertyInfo property ? property.GetValue(target) : ((FieldInfo)member).GetValue(target)));
                ends.Add(Convert.ToSingle(dest.GetValue(dests)));
            }
        }

        public Tween OnUpdate(Action callback)
        {
            updateCallback = callback;
            return this;
        }

        public Tween OnComplete(Action callback)
        {
            completeCallback = callback;
            return this;
        }

        // Returns true once the tween has reached its end, its end values set exactly.
        internal bool Advance(float elapsed)
        {
            time += elapsed;
            if (time < delay)
            {
                return false;
            }
            float fraction = duration > 0.0f ? Math.Min((time - delay) / duration, 1.0f) : 1.0f;
            for (int i = 0; i < members.Count; i++)
            {
                object value = fraction < 1.0f ? starts[i] + (ends[i] - starts[i]) * fraction : ends[i];
                if (members[i] is PropertyInfo property)
                {
                    property.SetValue(target, value);
                }
                else
                {
                    ((FieldInfo)members[i]).SetValue(target, value);
                }
            }
            updateCallback?.Invoke();
            if (fraction >= 1.0f)
            {
                completeCallback?.Invoke();
            }
            return fraction >= 1.0f;
        }
    }
}
