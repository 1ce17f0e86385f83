/*
 * Scales a UI item from startingScale up to full size and back, optionally destroying it
 * afterwards. setup runs once, either from Awake or lazily from on() or off(). It finds the item's
 * RectTransform and the nearest ContentSizeFitter, then snaps the item to its starting scale. on()
 * and off() each cancel the running tweens before starting their own, so the latest call decides
 * the outcome. While a tween runs, the fitter's layout is rebuilt on every step. When off()
 * finishes, it destroys or deactivates this GameObject and fires the end callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace JALNERO.UI.Animation
{
    public class ScaleUp : MonoBehaviour, IAnimatable
    {
        public RectTransform referenceItem;                        // The source item to draw the item from.
        public Glide.Tweener tweener;                                   // The item's tween loop.
        public bool markedForDeath = false;              // Whether the item is targeted for removal.
        public bool doStartEffect = false;               // Whether the items effect should happen on-load.
        /// <summary>
        /// The collapsed scale used at both ends. The default (1, 0, 1) flattens the item
        /// vertically, so it grows and shrinks in height only.
        /// </summary>
        public Vector3 startingScale = new Vector3(1.0f, 0.0f, 1.0f); // Where to scale the item from.
        /// <summary>
        /// Seconds for each direction, both in and out.
        /// </summary>
        public float timeTaken = 0.32f;                            // How long to scale it in/out.
        public Button[] buttonComponents;                            // The button components within the item to manipulate.
        /// <summary>
        /// Assigned only in setup, to this component's own GameObject, so getContainer returns null
        /// until setup has run.
        /// </summary>
        private GameObject container;
        public ContentSizeFitter contentSizeFitter;       // If it's within a size fitter.
        private Action endCallback;
        private bool initComplete;

        private void Awake()
        {
            if(!initComplete)
            {
                setup();
            }

            if(doStartEffect)
            {
                on();
            }
        }
        public void OnDisable()
        {
            
        }
        private void setup()
        {
            container = gameObject;
            if (referenceItem == null)
            {
                referenceItem = gameObject.GetComponent<RectTransform>();
            }

            if(contentSizeFitter == null)
            {
                // The true argument searches inactive objects as well; the search starts at this
                // object itself and then walks up the parents.
                contentSizeFitter = gameObject.GetComponentInParent<ContentSizeFitter>(true);
            }

            tweener = new Glide.Tweener();
            transform.localScale = startingScale;
            initComplete = true;
        }

        private void OnDestroy()
        {
            if (tweener != null)
            {
                tweener.Cancel();
            }
        }

        private void Update()
        {
            // Unscaled time keeps the scaling running while Time.timeScale is zero.
            tweener.Update(Time.unscaledDeltaTime);
            tweener.Resume();
        }

        public void on()
        {
            if (!initComplete)
            {
                setup();
            }
            // Cancelling first drops an unfinished off() tween, so its destroy or hide completion
            // does not run after the new show.
            if (tweener != null)
            {
                tweener.Cancel();
            }
            // Always restarts from the collapsed scale. For example, an item caught at (1, 0.6, 1)
            // midway through an exit jumps to (1, 0, 1) before growing.
            referenceItem.localScale = startingScale;
            GlideUtils.GlideVector3.TweenVector3(tweener, referenceItem, "localScale", new Vector3(1.0f, 1.0f, 1.0f), timeTaken, 0.0f)
                                    .OnUpdate(() =>
                                    {
                                        if (contentSizeFitter != null)
                                        {
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.GetComponent<RectTransform>());
                                        }
                                    })
                                    .OnComplete(() =>
            {
                if (contentSizeFitter != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.GetComponent<RectTransform>());
                }
            });
        }

        public void off(bool destroy = true)
        {
            if (!initComplete)
            {
                setup();
            }
            if (tweener != null)
            {
                tweener.Cancel();
            }
            // Buttons are disabled only when destroying; a plain hide leaves them interactable.
            if (destroy)
            {
                deactivate();
            }

            if (destroy)
            {
                markedForDeath = true;
            }
            GlideUtils.GlideVector3.TweenVector3(tweener, referenceItem, "localScale", startingScale, timeTaken, 0.0f)
                                    .OnUpdate(() =>
                                    {
                                        if (contentSizeFitter != null)
                                        {
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.GetComponent<RectTransform>());
                                        }
                                    })
                                    .OnComplete(() =>
            {
                // The choice depends on the public markedForDeath field, not on the destroy
                // argument. Nothing in this class clears that field.
                if (markedForDeath)
                {
                    Destroy(getContainer());
                }
                else
                {
                    getContainer().SetActive(false);
                }

                if (contentSizeFitter != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.GetComponent<RectTransform>());
                }

                if (endCallback != null)
                {
                    endCallback();
                    // Clearing the callback makes it one-shot, so SetEndCallback must be called
                    // again before the next off() if a callback is wanted.
                    endCallback = null;
                }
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

        public void deactivate()
        {
            // Rescans the children on every call, so buttons added after setup are disabled too.
            buttonComponents = referenceItem.gameObject.GetComponentsInChildren<Button>();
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
