using System;
using JALNERO.UI.Animation;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace Example
{
    // Does the host's part: builds the objects as a scene would, sets their inspector fields,
    // runs frames of 1/60 s and prints what each effect changes.
    public static class Program
    {
        private static RectTransform root;

        public static void Main()
        {
            // Every panel and the label are parented under this root RectTransform.
            root = new GameObject().AddComponent<RectTransform>();
            root.sizeDelta = new Vector2(800.0f, 600.0f);

            Console.WriteLine("== Fade in: Awake with doStartEffect");
            GameObject panel = Panel();
            Fade fade = panel.AddComponent<Fade>();
            fade.doStartEffect = true;
            // The container is the panel itself, so off(false) acts on the panel.
            fade.container = panel;
            panel.SetActive(true);
            // A span of 0 runs no frames and reports at once; 0.16 rounds to 10 frames and 0.18 to
            // 11, so the reports come near t 0.17 and 0.35 of this section's start.
            Frames(() => Report(panel), 0.0f, 0.16f, 0.18f);
            Console.WriteLine("== Fade out: off(false)");
            // Off registers the end callback before off, so the callback is in place when the
            // effect finishes.
            Off(panel, false);
            Frames(() => Report(panel), 0.0f, 0.16f, 0.18f);

            Console.WriteLine("== Wipe in: OnEnable with doStartEffect");
            panel = Panel();
            panel.AddComponent<HighlightWipe>().doStartEffect = true;
            panel.SetActive(true);
            Frames(() => Report(panel), 0.0f, 0.05f, 0.05f, 0.08f, 0.1f);
            Console.WriteLine("== Wipe out: off(true), no container: the item itself goes");
            Off(panel, true);
            Frames(() => Report(panel), 0.0f, 0.05f, 0.05f, 0.1f);

            Console.WriteLine("== Scale in: on()");
            panel = Panel();
            panel.AddComponent<ScaleUp>();
            panel.SetActive(true);
            // This report runs before on(), showing the state that ScaleUp leaves after waking and
            // before on() is called.
            Frames(() => Report(panel), 0.0f);
            panel.GetComponent<IAnimatable>().on();
            Frames(() => Report(panel), 0.16f, 0.18f);
            Console.WriteLine("== Scale out: off(true)");
            Off(panel, true);
            Frames(() => Report(panel), 0.16f, 0.18f);

            Console.WriteLine("== Text printing: OnEnable with a localized string, setText, a locale change, setTextInstant, OnDisable");
            GameObject label = new GameObject();
            // The label is deactivated before any component is added, so TextPrinter wakes only at
            // SetActive(true), after localizedStringEvent and the end callback are set.
            label.SetActive(false);
            label.AddComponent<RectTransform>().parent = root;
            Text text = label.AddComponent<Text>();
            LocalizeStringEvent localized = label.AddComponent<LocalizeStringEvent>();
            // This text is in place before activation, so it is what the localized event holds
            // when the printer wakes.
            localized.StringReference.Text = "Welcome back";
            TextPrinter printer = label.AddComponent<TextPrinter>();
            printer.localizedStringEvent = localized;
            printer.SetEndCallback(() => Console.WriteLine("  printer end callback"));
            // The lambda reads text.text at each report, so every line shows the printed text at
            // that moment.
            Action printed = () => Console.WriteLine($"  t={Time.unscaledTime:0.00}  {text.text}");
            label.SetActive(true);
            Frames(printed, 0.0f, 0.15f, 0.25f);
            printer.setText("Loading");
            Frames(printed, 0.1f, 0.15f);
            localized.StringReference.Text = "Bon retour";
            // In the stub, RefreshString passes the new string to every OnUpdateString listener;
            // this stands in for a locale change.
            localized.RefreshString();
            Frames(printed, 0.1f, 0.25f);
            printer.setTextInstant("Ready to start the next mission");
            Frames(printed, 0.0f);
            printer.setText("Paused");
            Frames(printed, 0.05f);
            // Deactivating runs OnDisable on the printer; the next line shows the text it leaves
            // behind.
            label.SetActive(false);
            Console.WriteLine($"  disabled: {text.text}");
        }

        // An inactive panel with an Image, a Text and a Button, so that the inspector fields can
        // be set before it wakes.
        private static GameObject Panel()
        {
            GameObject panel = new GameObject();
            // The panel is made inactive first, so the Image, Text and Button added below do not
            // wake until the caller activates the panel.
            panel.SetActive(false);
            // Adding RectTransform replaces the plain Transform in the stub, keeping its parent
            // and children.
            panel.AddComponent<RectTransform>().parent = root;
            panel.AddComponent<Image>().color = new Color(0.2f, 0.4f, 0.6f, 1.0f);
            // The label and button stay active themselves, so they wake along with the panel.
            GameObject label = new GameObject();
            label.AddComponent<RectTransform>().parent = panel.transform;
            label.AddComponent<Text>().text = "Hello";
            GameObject button = new GameObject();
            button.AddComponent<RectTransform>().parent = panel.transform;
            button.AddComponent<Button>();
            return panel;
        }

        private static void Off(GameObject panel, bool destroy)
        {
            IAnimatable animatable = panel.GetComponent<IAnimatable>();
            animatable.SetEndCallback(() => Console.WriteLine("  end callback"));
            animatable.off(destroy);
        }

        // Runs each span of time in frames of 1/60 s, and reports after each.
        private static void Frames(Action report, params float[] spans)
        {
            foreach (float span in spans)
            {
                // The frame count is span times 60, rounded: 0.05 gives 3 frames and 0.1 gives 6.
                // It is computed again on each pass of the loop.
                for (int i = 0; i < Math.Round(span * 60.0f); i++)
                {
                    Host.RunFrame(1.0f / 60.0f);
                }
                report();
            }
        }

        private static void Report(GameObject panel)
        {
            // Object's overloaded == treats a destroyed panel as null, so this branch reports the
            // destruction.
            if (panel == null)
            {
                Console.WriteLine($"  t={Time.unscaledTime:0.00}  destroyed");
                return;
            }
            Image image = panel.GetComponent<Image>();
            // includeInactive is true, so the first Text below the panel is found even when the
            // panel is inactive.
            Text text = panel.GetComponentsInChildren<Text>(true)[0];
            string line = $"  t={Time.unscaledTime:0.00}  image alpha {image.color.a:0.00} {(image.enabled ? "shown" : "hidden")}"
                + $" (rgb {image.color.r:0.0} {image.color.g:0.0} {image.color.b:0.0}), text alpha {text.color.a:0.00} {(text.enabled ? "shown" : "hidden")}"
                + $", scale y {panel.transform.localScale.y:0.00}, button {(panel.GetComponentsInChildren<Button>(true)[0].interactable ? "interactable" : "disabled")}"
                + $", {(panel.activeSelf ? "active" : "inactive")}";
            // Only an effect that adds a LayoutElement under the panel gives a bar; reports for
            // panels without one end after the active state.
            LayoutElement[] bar = panel.GetComponentsInChildren<LayoutElement>(true);
            if (bar.Length > 0)
            {
                Image barImage = bar[0].GetComponent<Image>();
                line += $", bar \"{bar[0].gameObject.name}\" scale x {bar[0].transform.localScale.x:0.00} alpha {barImage.color.a:0.00}";
            }
            Console.WriteLine(line);
        }
    }
}
