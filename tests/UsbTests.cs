/*
 * Runs the main tab's actions and two private helpers of the form, reaching them through
 * FormDriver's reflection calls. The editor test swaps in a shell script as the editor and reads
 * back the arguments the form passed to it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class UsbTests
    {
        [Fact]
        public void EditOptionsStartsTheEditorWithTheOptionsFile()
        {
            string record = Path.Combine(FormDriver.Folder, "editor.args");
            using (FormDriver driver = new FormDriver())
            {
                // The script writes its arguments to the record file. The test can then wait until
                // that file has content before it compares it.
                driver.Get<TextBox>("ConfigFileEditor").Text = FormDriver.WriteScript(Path.Combine(FormDriver.Folder, "editor"), "echo \"$@\" > " + record);
                driver.Get<RadioButton>("EditOpts").Checked = true;
                driver.Click(0, "Start");
                driver.WaitFor(() => File.Exists(record) && File.ReadAllText(record) != "");
                // The expected path joins the current directory and the file name with a
                // backslash.
                Assert.Equal(Directory.GetCurrentDirectory() + "\\sd560v2opts.cfg\n", File.ReadAllText(record));
            }
        }

        [Fact]
        public void KillServerSaysNoServerRunsOnThePort()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<RadioButton>("killServer").Checked = true;
                driver.Get<ComboBox>("EmuPortnum").Text = "0";
                driver.Click(0, "Start");
                // The kill output is read right after the click with no wait. The test therefore
                // needs the form to have written it, with its "@END-1" marker, before the click
                // returns.
                Assert.EndsWith("MSG: NO SERVER RUNNING ON PORT NUMBER  0\n@END-1\n", driver.Get<RichTextBox>("USBOutput").Text);
                Assert.True(driver.Form.Visible);
            }
        }

        [Fact]
        public void Get32ReadsLittleEndian()
        {
            using (FormDriver driver = new FormDriver())
            {
                object[] args = { new char[] { (char)4, (char)3, (char)2, (char)1 }, 0, 0 };
                // Reflection's Invoke writes ref and out values back into the args array. That is
                // why the result and the new index are read from args[1] and args[2]. The chars 4,
                // 3, 2, 1 give 0x01020304, and the index moves from 0 to 4.
                driver.Call("Get32", args);
                Assert.Equal(0x01020304, args[1]);
                Assert.Equal(4, args[2]);
            }
        }

        [Fact]
        public void SelectAllSelectsTheBoxTheMenuWasOpenedOn()
        {
            using (FormDriver driver = new FormDriver())
            {
                RichTextBox usb = driver.Get<RichTextBox>("USBOutput");
                RichTextBox status = driver.Get<RichTextBox>("USBStatOut");
                usb.AppendText("\n@BEGIN-1\n");
                status.AppendText("\n@BEGIN-1\n");
                status.AppendText("@END-1\n");
                // The context menu message that a right click on the box sends.
                Message click = Message.Create(status.Handle, 0x007B, status.Handle, IntPtr.Zero);
                // WndProc is protected, so reflection delivers the message as if the box had been
                // right-clicked.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(status, new object[] { click });
                driver.Get<ToolStripMenuItem>("selectAllToolStripMenuItem").PerformClick();
                Assert.Equal(status.Text, status.SelectedText);
                // Both boxes hold text, so a select-all applied to the wrong box would show up
                // here as a nonzero selection.
                Assert.Equal(0, usb.SelectionLength);
                driver.Get<ToolStripMenuItem>("copyToolStripMenuItem").PerformClick();
                Assert.Equal(status.Text, Clipboard.GetText());
            }
        }
    }
}
