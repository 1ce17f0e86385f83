/*
 * Checks HighlightWipe. On wake it builds exactly one bar, named "Wipe effect", which ignores
 * layout. While the bar grows, the item stays hidden; by 0.09 s the item is shown and the bar's
 * pivot has moved to the right edge. By 0.26 s the bar has shrunk to zero width and faded to zero
 * alpha. The off call disables the button, hides the item by 0.09 s and calls back once by 0.17 s,
 * then destroys either the container or the item itself.
 */
using JALNERO.UI.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace JALNERO.Tests
{
    public class HighlightWipeTests : Scene
    {
        [Fact]
        public void WipeInBuildsTheBarOnceThenGrowsItAndRevealsTheItem()
        {
            GameObject panel = Panel();
            panel.AddComponent<HighlightWipe>().doStartEffect = true;
            panel.SetActive(true);
            Image image = panel.GetComponent<Image>();
            Text text = panel.GetComponentsInChildren<Text>()[0];
            // Exactly one LayoutElement exists right after activation, so the bar is built when
            // the component wakes.
            LayoutElement bar = Assert.Single(panel.GetComponentsInChildren<LayoutElement>());
            RectTransform barRect = Assert.IsType<RectTransform>(bar.transform);
            Image barImage = bar.GetComponent<Image>();
            Assert.Equal("Wipe effect", bar.gameObject.name);
            Assert.True(bar.ignoreLayout);
            Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1.0f), barImage.color);
            Assert.Equal(new Vector3(-50.0f, -50.0f, 0.0f), barRect.localPosition);

            Run(0.05f);
            Assert.False(image.enabled);
            Assert.False(text.enabled);
            Assert.True(barImage.enabled);
            Assert.InRange(barRect.localScale.x, 0.1f, 0.9f);
            Run(0.04f);
            Assert.True(image.enabled);
            Assert.True(text.enabled);
            // A pivot x of 1 anchors the bar's scaling at its right edge from here on.
            Assert.Equal(1.0f, barRect.pivot.x);
            Run(0.17f);
            Assert.Equal(0.0f, barRect.localScale.x);
            Assert.Equal(0.0f, barImage.color.a);

            // Another on() reuses the bar.
            panel.GetComponent<IAnimatable>().on();
            Assert.Single(panel.GetComponentsInChildren<LayoutElement>());
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void WipeOutCoversHidesThenDestroysTheContainerOrTheItem(bool destroy, bool inContainer)
        {
            // This container is an active plain GameObject. The panel is parented under it before
            // the panel is activated.
            GameObject container = new GameObject();
            GameObject panel = Panel();
            panel.transform.parent = container.transform;
            HighlightWipe wipe = panel.AddComponent<HighlightWipe>();
            wipe.container = inContainer ? container : null;
            panel.SetActive(true);
            Image image = panel.GetComponent<Image>();
            int ends = 0;
            wipe.SetEndCallback(() => ends++);

            wipe.off(destroy);
            Assert.False(panel.GetComponentsInChildren<Button>()[0].interactable);
            // Right after off the item is still shown; it is hidden only once the wipe has run for
            // a while.
            Assert.True(image.enabled);
            Run(0.09f);
            Assert.False(image.enabled);
            Assert.Equal(0, ends);
            Run(0.08f);
            Assert.Equal(1, ends);
            Assert.Equal(destroy, panel == null);
            // The container is destroyed only when destroy is set and the wipe was given the
            // container. With destroy set and no container, only the panel goes.
            Assert.Equal(destroy && inContainer, container == null);
        }
    }
}
