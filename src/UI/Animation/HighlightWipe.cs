/*
 * Plays a wipe transition over a UI item using a child highlight image that this component creates
 * itself. Setup builds the highlight once, stretched over the item but scaled to zero width. on()
 * hides the item's other images and texts and grows the highlight from the left edge. Once the
 * highlight covers the item, on() shows the content again while the highlight shrinks toward the
 * right edge and fades out. off() runs the reverse: grow, hide the content at full cover, shrink,
 * then destroy the container and fire the end callback. A per-object Glide tweener, ticked in
 * Update with unscaled time, drives every step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JALNERO.UI.Animation
{
    internal class HighlightWipe : MonoBehaviour, IAnimatable
    {
        private RectTransform rt;           // The highlight's rect transform.
        private Image im;                   // The highlight's image component.
        private RectTransform referenceItem;              // The source item to draw the item from.
        /// <summary>
        /// Holds the renderers that the wipe hides and shows. The highlight's own Image is never in
        /// this list.
        /// </summary>
        private List<Image> imageComponents = new List<Image>();                  // The image components within the item to manipulate.
        private List<Text> textComponents = new List<Text>();                    // The text components within the item to manipulate.
        private Glide.Tweener tweener;                                   // The item's tween loop.
        /// <summary>
        /// The full wipe time in seconds. Every growth phase uses half of it (0.08s). on() shrinks
        /// over the full 0.16s, so it takes 0.24s in all; off() shrinks over 0.08s, so it takes
        /// 0.16s.
        /// </summary>
        private float duration = 0.16f;
        private Button[] buttonComponents;                  // The button components within the item to manipulate.
        private bool markedForDeath = false;              // Whether the item is targeted for removal.
        public bool doStartEffect = false;              // Whether the items effect should happen when enabled.
        /// <summary>
        /// When set, on() rescans the children at the point of full cover, so renderers added or
        /// replaced while the highlight covered the item are shown as well.
        /// </summary>
        public bool updateRenderersDuringEffect;
        public GameObject container;           // The object to destroy once wiped out.
        private Action endCallback;
        /// <summary>
        /// Lets Setup run more than once (from Awake, on and off) while creating the highlight
        /// child only on the first call.
        /// </summary>
        private bool setupComplete;

        /// <summary>
        /// Scratch arrays for the last child scan; the lists above are rebuilt from them.
        /// </summary>
        private Image[] arrImageComponents;                  // The image components within the item to manipulate.
        private Text[] arrTextComponents;                    // The text components within the item to manipulate.

        /// <summary>
        /// Unity calls Awake before OnEnable, so by the time on() runs here the highlight already
        /// exists.
        /// </summary>
        private void OnEnable()
        {
            if (doStartEffect)
            {
                on();
            }
        }

        private void Awake()
        {
            Setup();
        }

        private void Update()
        {
            // Unscaled time keeps the wipe running while Time.timeScale is zero.
            tweener.Update(Time.unscaledDeltaTime);
            tweener.Resume();
        }

        private void Setup()
        {
            if (!setupComplete)
            {
                if (referenceItem == null)
                {
                    // referenceItem is private and is assigned only here, so it is always this
                    // object's own RectTransform. The cast throws if the object has a plain
                    // Transform.
                    referenceItem = (RectTransform)transform;
                }

                tweener = new Glide.Tweener();

                // Add highlight rect transform and image components.
                GameObject rectHighlight = new GameObject();
                rectHighlight.name = "Wipe effect";
                rectHighlight.transform.parent = transform;
                rt = rectHighlight.AddComponent<RectTransform>();
                LayoutElement layoutElement = rectHighlight.AddComponent<LayoutElement>();
                // Ignoring layout keeps a parent layout group from positioning or sizing the
                // highlight like a normal child.
                layoutElement.ignoreLayout = true;
                rt.pivot = new Vector2(0.0f, 0.0f);
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = new Vector2(1.0f, 1.0f);
                rt.sizeDelta = new Vector2(1.0f, 1.0f);
                rt.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                // Moves the highlight's bottom-left pivot to the item's bottom-left corner. For
                // example, a 200×50 item with pivot (0.5, 0.5) gives (-100, -25).
                rt.localPosition = new Vector2(-referenceItem.pivot.x * referenceItem.rect.width, -referenceItem.pivot.y * referenceItem.rect.height);
                im = rectHighlight.AddComponent<Image>();
                im.color = new Color(0.8f, 0.8f, 0.8f, 1.0f); // 80% White

                setupComplete = true;
            }
        }

        /// <summary>
        /// Runs before every on() and off(): it picks up children added since the last call and
        /// restores full opacity, because on() fades the highlight to alpha 0.
        /// </summary>
        private void reInit()
        {
            updateRendererLists();
            buttonComponents = gameObject.GetComponentsInChildren<Button>();
            im.color = new Color(0.8f, 0.8f, 0.8f, 1.0f); // 80% White
        }

        private void updateRendererLists()
        {
            imageComponents.Clear();
            textComponents.Clear();

            // The true argument includes inactive children. The scan also returns this object's
            // own components and the highlight's Image.
            arrImageComponents = gameObject.GetComponentsInChildren<Image>(true);
            arrTextComponents = gameObject.GetComponentsInChildren<Text>(true);

            for (int i = 0; i < arrImageComponents.Length; i++)
            {
                // Leaving out the highlight keeps hideRenderers from hiding the wipe itself.
                if (arrImageComponents[i] != im)
                {
                    imageComponents.Add(arrImageComponents[i]);
                }
            }
            for (int i = 0; i < arrTextComponents.Length; i++)
            {
                textComponents.Add(arrTextComponents[i]);
            }
        }

        public void on()
        {
            // rt is null until Awake has run Setup, so an earlier on() does nothing. off() has no
            // such guard and calls Setup itself.
            if (rt != null)
            {
                Setup();
                reInit();

                wipePrepareFirst();
                hideRenderers();
                GlideUtils.GlideVector3.TweenVector3(tweener, rt, "localScale", new Vector3(1.0f, 1.0f, 1.0f), duration / 2.0f, 0.0f)
                                        .OnComplete(() =>
                {
                    wipePrepareSecond();
                    GlideUtils.GlideVector3.TweenVector3(tweener, rt, "localScale", new Vector3(0.0f, 1.0f, 1.0f), duration, 0.0f);
                    GlideUtils.GlideColor.TweenColor(tweener, im, "color", new Color(0.8f, 0.8f, 0.8f, 0.0f), duration, 0.0f);

                    if (updateRenderersDuringEffect)
                    {
                        updateRendererLists();
                    }

                    // Shows the content at the moment the highlight fully covers the item, so the
                    // content is revealed as the highlight pulls back.
                    showRenderers();
                });
            }
        }


        public void off(bool destroy = true)
        {
            Setup();
            reInit();

            wipePrepareFirst();
            // Makes sure the content is visible when the exit starts, even if an on() wipe had
            // hidden it and not yet finished.
            showRenderers();
            // Buttons become non-interactable for the whole exit; nothing in this class turns them
            // back on.
            deactivate();

            if (destroy)
            {
                // Set only when destroy is true and never cleared here.
                markedForDeath = true;
            }
            GlideUtils.GlideVector3.TweenVector3(tweener, rt, "localScale", new Vector3(1.0f, 1.0f, 1.0f), duration / 2.0f, 0.0f)
                                    .OnComplete(() =>
            {
                wipePrepareSecond();
                GlideUtils.GlideVector3.TweenVector3(tweener, rt, "localScale", new Vector3(0.0f, 1.0f, 1.0f), duration / 2.0f, 0.0f)
                        .OnComplete(() =>
                        {
                            if (destroy)
                            {
                                // With no container assigned, getContainer falls back to this
                                // item's own GameObject, so the component destroys its own object.
                                Destroy(getContainer());
                            }

                            if (endCallback != null)
                            {
                                endCallback();
                            }
                        });

                // Hides the content while the highlight still covers it, so when the highlight
                // shrinks away it leaves nothing behind.
                hideRenderers();
            });
        }

        public bool isMarkedForDeath()
        {
            return markedForDeath;
        }

        public bool startEffect()
        {
            return doStartEffect;
        }

        /// <summary>
        /// With the pivot on the left edge and zero width, scaling x up makes the highlight grow
        /// rightward.
        /// </summary>
        public void wipePrepareFirst()
        {
            rt.pivot = new Vector2(0.0f, 0.0f);
            rt.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        }
        /// <summary>
        /// Moves the pivot to the right edge at full width, so scaling x down collapses the
        /// highlight toward the right and the wipe keeps travelling left to right.
        /// </summary>
        public void wipePrepareSecond()
        {
            rt.pivot = new Vector2(1.0f, 0.0f);
            rt.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        public void hideRenderers()
        {
            for (int i = 0; i < imageComponents.Count; i++)
            {
                imageComponents[i].enabled = false;
            }
            for (int i = 0; i < textComponents.Count; i++)
            {
                textComponents[i].enabled = false;
            }
        }

        /// <summary>
        /// Under Unity's overloaded ==, entries destroyed since the last scan compare equal to
        /// null, so they are skipped here.
        /// </summary>
        public void showRenderers()
        {
            for (int i = 0; i < imageComponents.Count; i++)
            {
                if (imageComponents[i] != null)
                {
                    imageComponents[i].enabled = true;
                }
            }
            for (int i = 0; i < textComponents.Count; i++)
            {
                if (textComponents[i] != null)
                {
                    textComponents[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// Uses the button array from the last reInit, so it reflects the children as they were
        /// when on() or off() began.
        /// </summary>
        public void deactivate()
        {
            for (int i = 0; i < buttonComponents.Length; i++)
            {
                buttonComponents[i].interactable = false;
            }
        }

        public GameObject getContainer()
        {
            if(container != null)
            {
                return container;
            }
            return referenceItem.gameObject;
        }
        public void SetEndCallback(Action callback)
        {
            endCallback = callback;
        }
    }
}
