// A stand-in for the Unity engine, which does not run here: transforms and the value types, with
// only the members that the project calls. Nothing is laid out.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = new Vector3(1.0f, 1.0f, 1.0f);
        public Vector3 localPosition { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform is not null)
                {
                    parentTransform.children.Remove(this);
                }
                // Setting the parent leaves the local position and scale unchanged here, unlike
                // Unity, which keeps the world position, rotation and scale and adjusts the local
                // values.
                parentTransform = value;
                if (value is not null)
                {
                    value.children.Add(this);
                }
            }
        }

        // A RectTransform added to an object replaces its Transform and keeps all that it held.
        internal void TakePlaceOf(Transform old)
        {
            parentTransform = old.parentTransform;
            if (parentTransform is not null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            localScale = old.localScale;
            localPosition = old.localPosition;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100.0f, 100.0f);

        // The size stretches with the parent's by the spread of the anchors.
        public Rect rect
        {
            get
            {
                Rect size = new Rect { width = sizeDelta.x, height = sizeDelta.y };
                if (parent is RectTransform parentRect)
                {
                    size.width += parentRect.rect.width * (anchorMax.x - anchorMin.x);
                    size.height += parentRect.rect.height * (anchorMax.y - anchorMin.y);
                }
                return size;
            }
        }
    }

    public struct Rect
    {
        public float width;
        public float height;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0.0f, 0.0f); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0.0f);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
