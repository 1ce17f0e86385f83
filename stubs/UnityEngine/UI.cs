// A stand-in for the Unity engine's UI, TextMesh Pro, Localization and events, which do not run
// here: only the members that the project calls. Nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class LayoutElement : Behaviour
    {
        public bool ignoreLayout { get; set; }
    }

    public class ContentSizeFitter : Behaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            // Nothing is laid out here.
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.Localization
{
    // Stands in for a string table entry: the host gives it the text of the current locale.
    public class LocalizedString
    {
        public string Text { get; set; } = "";

        public string GetLocalizedString()
        {
            return Text;
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        public LocalizedString StringReference { get; set; } = new LocalizedString();
        public UnityEvent<string> OnUpdateString { get; } = new UnityEvent<string>();

        public void RefreshString()
        {
            OnUpdateString.Invoke(StringReference.GetLocalizedString());
        }
    }
}
