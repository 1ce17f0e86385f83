using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps one world and one clock, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JALNERO.Tests
{
    // Each test starts a new run of the player, at time zero, and builds its objects as a scene
    // would.
    public abstract class Scene
    {
        protected Scene()
        {
            Host.Reset();
        }

        // An inactive panel, so that inspector fields can be set before it wakes, holding an
        // Image (unless textOnly), a child Text and a child Button.
        protected static GameObject Panel(bool textOnly = false)
        {
            GameObject panel = new GameObject();
            panel.SetActive(false);
            panel.AddComponent<RectTransform>();
            if (!textOnly)
            {
                panel.AddComponent<Image>().color = new Color(0.2f, 0.4f, 0.6f, 1.0f);
            }
            Child(panel).AddComponent<Text>().text = "Hello";
            Child(panel).AddComponent<Button>();
            return panel;
        }

        protected static GameObject Child(GameObject parent)
        {
            GameObject child = new GameObject();
            child.AddComponent<RectTransform>().parent = parent.transform;
            return child;
        }

        // Runs frames of 1/60 s for about that long.
        protected static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60.0f); i++)
            {
                Host.RunFrame(1.0f / 60.0f);
            }
        }
    }
}
