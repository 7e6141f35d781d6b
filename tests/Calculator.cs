/*
 * Runs the real form against a throwaway settings folder, with its voice swapped for a recorder,
 * so tests can type keys and check both the text boxes and the clips played. The constructor
 * points the config location at a fresh folder and may write an ini there. It then builds the
 * form, replaces its private voice field and shows it. From then on `type` feeds characters
 * through the form's own key handlers, `setting` reads the saved ini back, and `Dispose` removes
 * the form and the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TalkingCalculator.Tests
{
    /// <summary>
    /// Records the clips the program asks for, in order, instead of playing them.
    /// </summary>
    class RecordingVoice : PlayVoice
    {
        public readonly List<string> Played = new List<string>();

        /// <summary>
        /// The play mode is ignored; each requested clip is only appended, so a test sees the exact
        /// order the program asked for.
        /// </summary>
        public override void playFile(string fileName, bool playType)
        {
            Played.Add(fileName);
        }

        public string spoken()
        {
            return string.Join(" ", Played);
        }
    }

    /// <summary>
    /// The form as Main builds it, shown, with its settings in a folder of the test's own and its
    /// voice recorded. Keys go to the focused box, as the keyboard sends them.
    /// </summary>
    class Calculator : IDisposable
    {
        private readonly string configHome;
        public readonly TalkingCalculator Form;
        public readonly RecordingVoice Voice = new RecordingVoice();

        public Calculator(string settings = null)
        {
            // Under Mono, ApplicationData is XDG_CONFIG_HOME.
            configHome = Path.Combine(Path.GetTempPath(), "TalkingCalculatorTest" + Guid.NewGuid().ToString("N"));
            // Both the variable and the ini are in place before the form is built, and each test
            // gets its own Guid folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            if (settings != null)
            {
                Directory.CreateDirectory(Path.Combine(configHome, "TalkingCalculator"));
                // The prefix puts every supplied line under [General], the section `setting` reads
                // from.
                File.WriteAllText(Path.Combine(configHome, "TalkingCalculator", "TalkingCalculator.ini"), "[General]\n" + settings);
            }
            Form = new TalkingCalculator();
            FieldInfo voiceField = typeof(TalkingCalculator).GetField("pv", BindingFlags.NonPublic | BindingFlags.Instance);
            // The recorder takes the language the form settled on at construction, so number
            // grammar matches what the real voice would use.
            Voice.Language = ((PlayVoice)voiceField.GetValue(Form)).Language;
            // The swap happens before Show, so the startup clip lands in the recorder.
            voiceField.SetValue(Form, Voice);
            Form.Show();
        }

        public string setting(string key)
        {
            // Reads from the same folder the constructor wrote to, so values the form saved during
            // the test are visible here.
            return new IniFile(configHome + "\\TalkingCalculator", "TalkingCalculator.ini").readValue("General", key, "");
        }

        public TextBox box(string name)
        {
            return (TextBox)Form.Controls[name];
        }

        public void type(string keys)
        {
            foreach (char key in keys)
            {
                // Focus is read again for each character because the form's handlers can move it
                // between boxes mid-sequence.
                TextBox focused = (TextBox)Form.ActiveControl;
                KeyPressEventArgs press = new KeyPressEventArgs(key);
                raise(focused, "OnKeyPress", press);
                // A press the form marks handled, or a control character such as '\r', is not
                // inserted, as a real TextBox would behave; anything else replaces the selection.
                if (!press.Handled && !char.IsControl(key))
                {
                    focused.SelectedText = key.ToString();
                }
                // KeyUp goes to whatever is focused after the press, which may differ from the box
                // that received it.
                raise(Form.ActiveControl, "OnKeyUp", new KeyEventArgs(Keys.None));
            }
        }

        private static void raise(Control control, string method, EventArgs e)
        {
            // Calls the protected On* method, which runs every handler subscribed to that event.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public void Dispose()
        {
            Form.Dispose();
            Directory.Delete(configHome, true);
        }
    }
}
