using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sd560v2Config.Tests
{
    /// <summary>
    /// Builds and shows the form as Program does, with its settings in a folder of its own,
    /// and reaches the form's private controls and methods.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "Sd560v2Config.Tests");
        public readonly Sd560v2Config Form;

        static FormDriver()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
            Directory.CreateDirectory(Path.Combine(Folder, ".renlarix"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Environment.SetEnvironmentVariable("TMPDIR", Folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(bin);
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Starts the form with the settings of the last form closed, or with none.</summary>
        public FormDriver(bool keepSettings = false)
        {
            if (!keepSettings)
            {
                File.Delete(Path.Combine(Folder, ".renlarix", "Sd560v2Config.xml"));
            }
            Form = new Sd560v2Config();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Writes an executable shell script.</summary>
        public static string WriteScript(string path, string text)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + text + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Sd560v2Config).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            return typeof(Sd560v2Config).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
        }

        public void Select(int tab)
        {
            Get<TabControl>("Sd560v2USB").SelectedIndex = tab;
            Application.DoEvents();
        }

        /// <summary>Selects the tab and clicks the button on it.</summary>
        public void Click(int tab, string button)
        {
            Select(tab);
            Get<Button>(button).PerformClick();
        }

        /// <summary>Answers the next message box that the form shows with the button given.</summary>
        public void Answer(DialogResult answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms)
                {
                    foreach (Control control in box.Controls)
                    {
                        if (box != Form && control is Button && control.Text.Replace("&", "") == answer.ToString())
                        {
                            timer.Dispose();
                            ((Button)control).PerformClick();
                            return;
                        }
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Runs the form's messages until the condition holds.</summary>
        public void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
