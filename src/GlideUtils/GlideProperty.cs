using System.Reflection;

namespace GlideUtils
{
    /// <summary>
    /// Reads and writes the named struct property of a target as a whole, so that Glide can tween
    /// it through float members that each write the whole value back.
    /// </summary>
    public abstract class GlideProperty<T>
    {
        private object target;
        private PropertyInfo property;

        protected GlideProperty(object target, string propertyName)
        {
            this.target = target;
            property = target.GetType().GetProperty(propertyName);
        }

        protected T current
        {
            get { return (T)property.GetValue(target); }
            set { property.SetValue(target, value); }
        }
    }
}
