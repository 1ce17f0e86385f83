using UnityEngine;

namespace GlideUtils
{
    /// <summary>
    /// Lets Glide tween a Color property of a target, such as Graphic.color, through r, g, b and a;
    /// each writes the whole colour back to the target.
    /// </summary>
    public class GlideColor : GlideProperty<Color>
    {
        private GlideColor(object target, string propertyName) : base(target, propertyName)
        {
        }

        public float r
        {
            get { return current.r; }
            set { Color col = current; col.r = value; current = col; }
        }

        public float g
        {
            get { return current.g; }
            set { Color col = current; col.g = value; current = col; }
        }

        public float b
        {
            get { return current.b; }
            set { Color col = current; col.b = value; current = col; }
        }

        public float a
        {
            get { return current.a; }
            set { Color col = current; col.a = value; current = col; }
        }

        // Tweens from the property's value at the call; the returned tween's handlers stay the
        // caller's.
        public static Glide.Tween TweenColor(Glide.Tweener tweener, object target, string propertyName, Color to, float duration, float delay)
        {
            return tweener.Tween(new GlideColor(target, propertyName), new { r = to.r, g = to.g, b = to.b, a = to.a }, duration, delay);
        }
    }
}
