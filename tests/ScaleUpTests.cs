/*
 * Drives ScaleUp through simulated 1/60 s frames and checks the vertical scale it animates, its
 * end callback and what off does to the panel. Each test builds an inactive panel, adds ScaleUp,
 * activates it, then calls on or off between runs of frames.
 */
using JALNERO.UI.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace JALNERO.Tests
{
    public class ScaleUpTests : Scene
    {
        [Fact]
        public void ScaleInGrowsFromTheStartingScaleSnappedAtAwake()
        {
            GameObject panel = Panel();
            panel.AddComponent<ScaleUp>();
            panel.SetActive(true);
            // Waking snaps only the y scale to zero, while x and z stay at one.
            Assert.Equal(new Vector3(1.0f, 0.0f, 1.0f), panel.transform.localScale);

            panel.GetComponent<IAnimatable>().on();
            // These 18 frames leave the grow partway done.
            Run(0.3f);
            Assert.InRange(panel.transform.localScale.y, 0.5f, 0.99f);
            // Two more frames make 20 in all, about a third of a second, and the grow is finished.
            Run(0.04f);
            Assert.Equal(new Vector3(1.0f, 1.0f, 1.0f), panel.transform.localScale);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ScaleOutDestroysOrHidesAndCallsBackOnce(bool destroy)
        {
            GameObject panel = Panel();
            ScaleUp scaleUp = panel.AddComponent<ScaleUp>();
            // With doStartEffect set, the panel grows by itself on activation, so 20 frames bring
            // it to full size before off.
            scaleUp.doStartEffect = true;
            panel.SetActive(true);
            Button button = panel.GetComponentsInChildren<Button>()[0];
            int ends = 0;
            scaleUp.SetEndCallback(() => ends++);
            Run(0.34f);

            scaleUp.off(destroy);
            // Only off with destroy makes the button non-interactable at once.
            Assert.Equal(!destroy, button.interactable);
            Run(0.34f);
            Assert.Equal(1, ends);
            Assert.Equal(destroy, panel == null);
            Assert.Equal(0.0f, panel.transform.localScale.y);
            if (!destroy)
            {
                Assert.False(panel.activeSelf);
                // The callback was cleared after it ran.
                panel.SetActive(true);
                scaleUp.off(false);
                Run(0.34f);
                Assert.Equal(1, ends);
            }
        }

        [Fact]
        public void NewOnCancelsARunningOff()
        {
            GameObject panel = Panel();
            ScaleUp scaleUp = panel.AddComponent<ScaleUp>();
            panel.SetActive(true);
            int ends = 0;
            scaleUp.SetEndCallback(() => ends++);

            // Ten frames into shrinking, on reverses it, and the pending end callback must not
            // run.
            scaleUp.off(false);
            Run(0.16f);
            scaleUp.on();
            Run(0.34f);
            Assert.True(panel.activeSelf);
            Assert.Equal(1.0f, panel.transform.localScale.y);
            Assert.Equal(0, ends);
        }
    }
}
