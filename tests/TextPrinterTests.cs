/*
 * Checks that TextPrinter reveals text one character at a time on legacy Text and TextMeshPro
 * labels. Hidden characters sit inside a fully transparent color tag, revealed ones are written
 * plainly, and the end callback fires when the last one shows. The text can come from a preset
 * string, setText, setTextInstant or a LocalizeStringEvent, and disabling the label writes the
 * current string whole.
 */
using JALNERO.UI.Animation;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using Xunit;

namespace JALNERO.Tests
{
    public class TextPrinterTests : Scene
    {
        [Fact]
        public void RevealsThePresetTextByCharacterThenCallsBackAndRestartsOnANewValue()
        {
            GameObject label = Child(Panel());
            Text text = label.AddComponent<Text>();
            TextPrinter printer = label.AddComponent<TextPrinter>();
            printer._text = "abcdefghij";
            int ends = 0;
            printer.SetEndCallback(() => ends++);
            label.transform.parent.gameObject.SetActive(true);
            // On activation nothing is revealed yet, so the whole string sits inside the
            // transparent tag.
            Assert.Equal("<color=#ffffff00>abcdefghij</color>", text.text);

            // Ten characters take 0.3 s.
            Run(0.1f);
            Assert.Equal("abcd<color=#ffffff00>efghij</color>", text.text);
            Run(0.15f);
            Assert.Equal(0, ends);
            // These three frames bring the total to 18, or 0.3 s, when the last character shows
            // and the callback fires once.
            Run(0.05f);
            Assert.Equal("abcdefghij", text.text);
            Assert.Equal(1, ends);

            // A new value restarts the reveal from the first character.
            printer.setText("xyz");
            Run(1.0f / 60.0f);
            Assert.Equal("x<color=#ffffff00>yz</color>", text.text);
            // Disabling writes it whole.
            label.SetActive(false);
            Assert.Equal("xyz", text.text);
        }

        [Fact]
        public void SetTextInstantStaysWholeFromTheStartOfTheRun()
        {
            GameObject label = Child(Panel());
            TextMeshProUGUI text = label.AddComponent<TextMeshProUGUI>();
            text.text = "Hello";
            TextPrinter printer = label.AddComponent<TextPrinter>();
            label.transform.parent.gameObject.SetActive(true);

            // Called after activation, the long string is shown whole, and later frames do not
            // start revealing it.
            printer.setTextInstant("A much longer line that is shown at once");
            Run(0.05f);
            Assert.Equal("A much longer line that is shown at once", text.text);
        }

        [Fact]
        public void PrintsTheLocalizedStringAndItsChangesWhileEnabled()
        {
            GameObject label = Child(Panel());
            Text text = label.AddComponent<Text>();
            text.text = "own";
            LocalizeStringEvent localized = label.AddComponent<LocalizeStringEvent>();
            localized.StringReference.Text = "Hello";
            label.AddComponent<TextPrinter>().localizedStringEvent = localized;
            label.transform.parent.gameObject.SetActive(true);
            Run(0.2f);
            // The localized string replaces the label's own text.
            Assert.Equal("Hello", text.text);

            localized.StringReference.Text = "Bonjour";
            localized.RefreshString();
            Run(1.0f / 60.0f);
            // A refreshed localized value restarts the reveal, with one character shown after one
            // frame.
            Assert.StartsWith("B<color=#ffffff00>", text.text);
            Run(0.25f);
            Assert.Equal("Bonjour", text.text);

            label.SetActive(false);
            localized.StringReference.Text = "Hola";
            localized.RefreshString();
            // While the label is disabled, localization changes leave the printed text untouched.
            Assert.Equal("Bonjour", text.text);
        }
    }
}
