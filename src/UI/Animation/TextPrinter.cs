using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace JALNERO.UI.Animation
{
    // Generic class which can be used to create text printing animation effects.
    public class TextPrinter : MonoBehaviour
    {
        public string _text = "";                  // The text we may or may not set this to go.
        public TextMeshProUGUI textComponentTM;        // The UI text component we're going to control the output falloff of.
        public Text textComponent;        // The UI text component we're going to control the output falloff of.
        public LocalizeStringEvent localizedStringEvent;        // The localized string source for the text.
        private bool usingTm = false;            // Whether we're using TextMesh Pro.
        private Action endCallback;

        private Color _color;

        /// <summary>
        /// Setting a different value restarts the reveal. Draw time is 0.03 s per character, capped
        /// at 0.5 s; for example, 10 characters take 0.3 s and 40 take 0.5 s.
        /// </summary>
        public string text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    textStartTime = Time.unscaledTime;
                    textDrawTime = Mathf.Min(textDrawRate * text.Length, maxTextDrawTime);
                    done = false;
                }
            }
        }

        public Color color
        {
            get { return _color; }
            set
            {
                _color = value;
            }
        }

        public void OnEnable()
        {
            if (textComponent == null && textComponentTM == null)
            {
                textComponent = gameObject.GetComponent<Text>();
                if (textComponent == null)
                {
                    textComponentTM = gameObject.GetComponent<TextMeshProUGUI>();
                }
            }
            if (textComponent != null)
            {
                usingTm = false;
            }
            else if (textComponentTM != null)
            {
                usingTm = true;
            }

            textStartTime = Time.unscaledTime;
            // A preset text never passes the setter, so its draw time is set here.
            textDrawTime = Mathf.Min(textDrawRate * text.Length, maxTextDrawTime);

            // With no text preset, the text comes from the localized string, or else from whatever
            // the bound component already shows.
            if (text == "")
            {
                if (localizedStringEvent != null)
                {
                    setText(localizedStringEvent.StringReference.GetLocalizedString());
                }
                else if (usingTm)
                {
                    setText(textComponentTM.text);
                }
                else
                {
                    setText(textComponent.text);
                }
            }
            if (localizedStringEvent != null)
            {
                localizedStringEvent.OnUpdateString.AddListener(OnStringChanged);
            }
            updateText(0.0f);
            done = false;
        }

        public void OnDisable()
        {
            // Disabling writes the full text at once, so text interrupted mid-reveal is never left
            // partly hidden.
            done = true;
            if (localizedStringEvent != null)
            {
                localizedStringEvent.OnUpdateString.RemoveListener(OnStringChanged);
            }
            if (usingTm)
            {
                textComponentTM.text = text;
            }
            else
            {
                textComponent.text = text;
            }
        }

        private void OnStringChanged(string newText)
        {
            setText(newText);
        }

        public void setText(string newText)
        {
            text = newText;
        }

        public void setTextInstant(string newText)
        {
            // A start time of minus infinity makes the elapsed fraction infinite at any time, so
            // Update treats the text as already finished.
            textStartTime = float.NegativeInfinity;
            done = true;
            _text = newText;

            if (usingTm)
            {
                textComponentTM.text = newText;
            }
            else
            {
                textComponent.text = newText;
            }
        }

        private float textDrawRate = 0.03f;      // The multiplier for how long each letter takes to output. e.g. "abcdef" would take 6 * textDrawRate time.
        private float textDrawTime = 0.5f;      // How long the whole text takes to output.
        private float maxTextDrawTime = 0.5f;       // If the time to draw is too long, let's cap it to a max amount of time.
        private float textStartTime;       // When the text was last changed so we can handle timing.
        private bool done;              // Whether it's completed the full amount of text output.
        private string finalString;        // The full string including the fallthrough characters.

        private void updateText(float fraction)
        {
            // The unrevealed tail stays in the string, wrapped in fully transparent colour, so the
            // text keeps its final layout and only changes visibility. For example, "abcd" at 0.5
            // gives "ab" visible and "cd" hidden. This assumes the component interprets rich text
            // tags.
            finalString = text.Substring(0, Mathf.CeilToInt(text.Length * fraction))
                + "<color=#ffffff00>"
                + text.Substring(Mathf.CeilToInt(text.Length * fraction))
                + "</color>";
            if (usingTm)
            {
                textComponentTM.text = finalString;
            }
            else
            {
                textComponent.text = finalString;
            }
        }

        public void Update()
        {
            // Unscaled time lets text print while the game is paused.
            float textPassed = (Time.unscaledTime - textStartTime) / textDrawTime;

            if (textPassed < 1.0f)
            {
                updateText(textPassed);
            }
            else
            {
                // Once done, the component text is no longer rewritten every frame.
                if (!done)
                {
                    finalString = text;
                    done = true;
                    if (usingTm)
                    {
                        textComponentTM.text = finalString;
                    }
                    else
                    {
                        textComponent.text = finalString;
                    }
                    if (endCallback != null)
                    {
                        endCallback();
                    }
                }
            }
        }

        public void SetEndCallback(Action callback)
        {
            endCallback = callback;
        }
    }
}
