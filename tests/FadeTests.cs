/*
 * Checks Fade. Started from Awake, it brings image and text alpha from 0 to full within 0.34 s of
 * run time and keeps the image's rgb. The off call disables the button at once and leaves the text
 * visible at 0.3 s. By 0.34 s the text alpha is zero and the end callback has run once. The panel
 * is then destroyed, or inactive when a container is set, or still active when there is none.
 */
using JALNERO.UI.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace JALNERO.Tests
{
    public class FadeTests : Scene
    {
        [Fact]
        public void FadeInFromAwakeReachesFullAlphaAfterItsTimeKeepingRgb()
        {
            GameObject panel = Panel();
            panel.AddComponent<Fade>().doStartEffect = true;
            panel.SetActive(true);
            Image image = panel.GetComponent<Image>();
            Text text = panel.GetComponentsInChildren<Text>()[0];
            Assert.Equal(0.0f, image.color.a);
            Assert.Equal(0.0f, text.color.a);

            Run(0.3f);
            // At 0.3 s the fade is partway: alpha is past half but not yet full.
            Assert.InRange(image.color.a, 0.5f, 0.99f);
            Run(0.04f);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1.0f), image.color);
            Assert.Equal(1.0f, text.color.a);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(false, false, false)]
        public void FadeOutDisablesButtonsThenDestroysOrHidesTheContainerAndCallsBack(bool destroy, bool textOnly, bool hasContainer = true)
        {
            GameObject panel = Panel(textOnly);
            panel.AddComponent<Fade>().container = hasContainer ? panel : null;
            panel.SetActive(true);
            Text text = panel.GetComponentsInChildren<Text>()[0];
            int ends = 0;
            IAnimatable fade = panel.GetComponent<IAnimatable>();
            fade.SetEndCallback(() => ends++);

            fade.off(destroy);
            Assert.False(panel.GetComponentsInChildren<Button>()[0].interactable);
            Run(0.3f);
            Assert.True(text.color.a > 0.0f);
            Assert.Equal(0, ends);
            Run(0.04f);
            Assert.Equal(0.0f, text.color.a);
            Assert.Equal(1, ends);
            // Object's overloaded == makes a destroyed panel compare equal to null.
            Assert.Equal(destroy, panel == null);
            // The panel is still active only when there is no container and it was not destroyed.
            Assert.Equal(!hasContainer, panel != null && panel.activeSelf);
        }
    }
}
