using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;

namespace TalkingCalculator.Tests
{
    public class Probe
    {
        private readonly ITestOutputHelper output;
        public Probe(ITestOutputHelper output) { this.output = output; }

        class Rec : PlayVoice
        {
            public List<string> Played = new List<string>();
            public override void playFile(string fileName, bool playType) { Played.Add(fileName); }
        }

        static void raise(Control c, string name, EventArgs e)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        [Fact]
        public void run()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", "/tmp/probecfg");
            output.WriteLine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            var form = new TalkingCalculator();
            var rec = new Rec();
            var f = typeof(TalkingCalculator).GetField("pv", BindingFlags.NonPublic | BindingFlags.Instance);
            rec.Language = ((PlayVoice)f.GetValue(form)).Language;
            f.SetValue(form, rec);
            form.Show();
            output.WriteLine("active: " + (form.ActiveControl == null ? "null" : form.ActiveControl.Name));
            foreach (char key in "1332+25\r")
            {
                Control box = form.ActiveControl;
                var e = new KeyPressEventArgs(key);
                raise(box, "OnKeyPress", e);
                if (!e.Handled && !char.IsControl(key)) ((TextBox)box).SelectedText = key.ToString();
                raise(form.ActiveControl, "OnKeyUp", new KeyEventArgs(Keys.None));
                output.WriteLine(key + " -> active " + form.ActiveControl.Name + " text " + box.Text);
            }
            output.WriteLine(string.Join(" ", rec.Played));
            output.WriteLine(form.Controls["result"].Text + " / " + form.Controls["operand1"].Text);
            form.Close();
        }
    }
}
