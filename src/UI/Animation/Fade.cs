using System;
using UnityEngine;
using UnityEngine.UI;

namespace JALNERO.UI.Animation
{
    /// <summary>
    /// Fades every child Image and Text of the reference item in from zero alpha, or out to zero,
    /// over 0.32 seconds on its own tweener.
    /// </summary>
    internal class Fade : MonoBehaviour, IAnimatable
    {
        public RectTransform referenceItem;              // The source item to draw the item from.
        public Glide.Tweener tweener;                                   // The item's tween loop.
        public Image[] imageComponents;                  // The image components within the item to manipulate.
        public Text[] textComponents;                    // The text components within the item to manipulate.
        public Button[] buttonComponents;                  // The button components within the item to manipulate.
        public bool markedForDeath = false;              // Whether the item is targeted for removal.
        public bool doStartEffect = false;              // Whether the items effect should happen on-load.
        public GameObject container;           // The object to destroy or hide once faded out.
        private Action endCallback;

        private void Awake()
        {
            if (referenceItem == null)
            {
                referenceItem = gameObject.GetComponent<RectTransform>();
            }

            // Component lists are captured once here, so children added later are never faded or
            // disabled by this instance.
            tweener = new Glide.Tweener();
            imageComponents = referenceItem.gameObject.GetComponentsInChildren<Image>();
            textComponents = referenceItem.gameObject.GetComponentsInChildren<Text>();
            buttonComponents = referenceItem.gameObject.GetComponentsInChildren<Button>();

            if (doStartEffect)
            {
                on();
            }
        }

        private void Update()
        {
            // Unscaled time keeps the fade running while Time.timeScale is zero, such as in a
            // paused menu.
            tweener.Update(Time.unscaledDeltaTime);
            tweener.Resume();
        }

        public void on()
        {
            Color col;
            // Each colour keeps its own RGB and only its alpha is animated, so 0 then 1 fades to
            // full opacity whatever alpha it started with.
            for (int i = 0; i < imageComponents.Length; i++)
            {
                col = imageComponents[i].color;
                col.a = 0.0f;
                imageComponents[i].color = col;
                col.a = 1.0f;

                GlideUtils.GlideColor.TweenColor(tweener, imageComponents[i], "color", col, 0.32f, 0.0f);
            }
            for (int i = 0; i < textComponents.Length; i++)
            {
                col = textComponents[i].color;
                col.a = 0.0f;
                textComponents[i].color = col;
                col.a = 1.0f;

                GlideUtils.GlideColor.TweenColor(tweener, textComponents[i], "color", col, 0.32f, 0.0f);
            }
        }

        public void off(bool destroy = true)
        {
            // Buttons are disabled first so a panel that is fading out can no longer be clicked.
            deactivate();

            if (destroy)
            {
                markedForDeath = true;
            }

            Color col;
            // The first image's tween, or with no images the first text's, carries the completion
            // handler; all tweens share one duration, so it marks the end of the whole fade.
            Action onFaded = () =>
            {
                if (destroy)
                {
                    // Destroys or hides the container field only; it is never filled in
                    // automatically, so with none assigned this step does nothing.
                    Destroy(getContainer());
                }
                else if (getContainer() != null)
                {
                    getContainer().SetActive(false);
                }

                if (endCallback != null)
                {
                    endCallback();
                }
            };
            for (int i = 0; i < imageComponents.Length; i++)
            {
                col = imageComponents[i].color;
                col.a = 0.0f;
                if (i == 0)
                {
                    GlideUtils.GlideColor.TweenColor(tweener, imageComponents[i], "color", col, 0.32f, 0.0f).OnComplete(onFaded);
                }
                else
                {
                    GlideUtils.GlideColor.TweenColor(tweener, imageComponents[i], "color", col, 0.32f, 0.0f);
                }
            }
            for (int i = 0; i < textComponents.Length; i++)
            {
                col = textComponents[i].color;
                col.a = 0.0f;
                Glide.Tween tween = GlideUtils.GlideColor.TweenColor(tweener, textComponents[i], "color", col, 0.32f, 0.0f);
                if (i == 0 && imageComponents.Length == 0)
                {
                    tween.OnComplete(onFaded);
                }
            }
        }

        public bool isMarkedForDeath()
        {
            return markedForDeath;
        }
        public bool startEffect()
        {
            return doStartEffect;
        }

        public void deactivate()
        {
            for (int i = 0; i < buttonComponents.Length; i++)
            {
                buttonComponents[i].interactable = false;
            }
        }

        public GameObject getContainer()
        {
            return container;
        }
        public void SetEndCallback(Action callback)
        {
            endCallback = callback;
        }
    }
}
