using UnityEngine;

namespace GlideUtils
{
    /// <summary>
    /// Lets Glide tween a Vector3 property of a target, such as Transform.localScale, through x, y
    /// and z; each writes the whole vector back to the target.
    /// </summary>
    public class GlideVector3 : GlideProperty<Vector3>
    {
        private GlideVector3(object target, string propertyName) : base(target, propertyName)
        {
        }

        public float x
        {
            get { return current.x; }
            set { Vector3 vec = current; vec.x = value; current = vec; }
        }

        public float y
        {
            get { return current.y; }
            set { Vector3 vec = current; vec.y = value; current = vec; }
        }

        public float z
        {
            get { return current.z; }
            set { Vector3 vec = current; vec.z = value; current = vec; }
        }

        // Tweens from the property's value at the call; the returned tween's handlers stay the
        // caller's.
        public static Glide.Tween TweenVector3(Glide.Tweener tweener, object target, string propertyName, Vector3 to, float duration, float delay)
        {
            return tweener.Tween(new GlideVector3(target, propertyName), new { x = to.x, y = to.y, z = to.z }, duration, delay);
        }
    }
}
