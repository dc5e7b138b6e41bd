/*
 * Drives the configuration-library tab: Run picks a command and arguments, clicks Start and
 * returns only the text that click added to the output box. Tests chain several runs on one form,
 * so a get reads what an earlier set, restore or update stored. Confirmation dialogs are answered
 * in advance through Answer, and refused commands are recognised by their "ERROR:" line.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class DtcConfTests
    {
        /// <summary>Runs a command of the configuration library and returns the output of that run.</summary>
        private static string Run(FormDriver driver, string command, string arguments = "")
        {
            RichTextBox output = driver.Get<RichTextBox>("DCOutputEditBox");
            driver.Select(4);
            driver.Get<ComboBox>("DCCommandCombobox").Text = command;
            driver.Get<TextBox>("DCArgumentsTextBox").Text = arguments;
            // The length before the click marks where this run's text starts, so output from
            // earlier runs in the same test is skipped by the wait and by Substring.
            int start = output.TextLength;
            driver.Click(4, "DCStartButton");
            // An "ERROR:" line also ends the wait, because a refused command prints no "@END-"
            // marker.
            driver.WaitFor(() => output.Text.IndexOf("@END-", start) != -1 || output.Text.IndexOf("ERROR:", start) != -1);
            return output.Text.Substring(start);
        }

        [Fact]
        public void SetThenGetShowsTheNewValue()
        {
            using (FormDriver driver = new FormDriver())
            {
                Run(driver, "set", "ipAddress=127.0.0.5");
                Assert.Contains("ipAddress=127.0.0.5\n", Run(driver, "get", "ipAddress"));
            }
        }

        [Fact]
        public void SetOfAnAddressOutsideNetmaskAndGatewayIsRefused()
        {
            using (FormDriver driver = new FormDriver())
            {
                Run(driver, "set", "ipGateway=127.0.0.1 ipNetmask=255.0.0.0 ipAddress=127.0.0.6");
                string refused = Run(driver, "set", "ipAddress=127.0.0.7 ipNetmask=255.255.255.0 ipGateway=127.0.1.1");
                Assert.Contains("ERROR: ipAddress 127.0.0.7 is not in the range", refused);
                Assert.DoesNotContain("@BEGIN", refused);
                Assert.Contains("ERROR:", Run(driver, "set", "ipAddress=128.0.0.7"));
                Assert.Contains("ERROR: invalid value ipNetmask=0.255.0.0", Run(driver, "set", "ipNetmask=0.255.0.0"));
                Assert.Contains("ipAddress=127.0.0.6\n", Run(driver, "get", "ipAddress"));
            }
        }

        [Fact]
        public void RestoreAnsweredYesBringsTheDefaultBackAndNoLeavesIt()
        {
            using (FormDriver driver = new FormDriver())
            {
                Run(driver, "set", "ipAddress=127.0.0.9");
                // The queued No answers restore's confirmation, so the address set just before
                // must survive.
                driver.Answer(DialogResult.No);
                Run(driver, "restore");
                Assert.Contains("ipAddress=127.0.0.9\n", Run(driver, "get", "ipAddress"));
                driver.Answer(DialogResult.Yes);
                Run(driver, "restore");
                Assert.Contains("ipAddress=127.0.0.2\n", Run(driver, "get", "ipAddress"));
            }
        }

        [Fact]
        public void UpdateRecordsTheChosenFile()
        {
            string firmware = Path.Combine(FormDriver.Folder, "firmware.bin");
            // A file of 1234 zero bytes; get is expected to report the bare file name and its
            // size, not the folder.
            File.WriteAllBytes(firmware, new byte[1234]);
            using (FormDriver driver = new FormDriver())
            {
                driver.Answer(DialogResult.Yes);
                Run(driver, "update", firmware);
                Assert.Contains("firmware=firmware.bin (1234 bytes)", Run(driver, "get", "firmware"));
            }
        }

        [Fact]
        public void BootCompletes()
        {
            using (FormDriver driver = new FormDriver())
            {
                string output = Run(driver, "boot");
                Assert.Contains("restarted", output);
                Assert.Contains("@END-1", output);
            }
        }
    }
}
