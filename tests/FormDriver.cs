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
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Environment.SetEnvironmentVariable("TMPDIR", Folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(bin);
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public FormDriver()
        {
            Form = new Sd560v2Config();
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Sd560v2Config).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            return typeof(Sd560v2Config).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
        }

        /// <summary>Selects the tab and clicks the button on it.</summary>
        public void Click(int tab, string button)
        {
            Get<TabControl>("Sd560v2USB").SelectedIndex = tab;
            Application.DoEvents();
            Get<Button>(button).PerformClick();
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
