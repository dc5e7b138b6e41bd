/*
 * Drives the USB status tab through its radio options and its start button. Each test reads only
 * the output that its own run adds to the shared status box.
 */
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class UsbStatusTests
    {
        /// <summary>Runs the option on the emulator port and returns the output of that run.</summary>
        private static string Run(FormDriver driver, string option, int port = 0)
        {
            RichTextBox output = driver.Get<RichTextBox>("USBStatOut");
            driver.Get<ComboBox>("USBStatEmuPortNo").SelectedIndex = port;
            driver.Get<RadioButton>(option).Checked = true;
            // The box keeps text from earlier runs. The start offset makes the wait and the
            // returned text cover only this run. For example, if 120 characters are already there,
            // only text from offset 120 on is searched and returned.
            int start = output.TextLength;
            driver.Click(1, "USBStatusStart");
            // The form's messages are pumped until an "@END-" marker appears after the start
            // offset. If none appears, WaitFor fails the test after 30 seconds.
            driver.WaitFor(() => output.Text.IndexOf("@END-", start) != -1);
            return output.Text.Substring(start);
        }

        [Fact]
        public void LoopbackOfTwoLoopsPasses()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<TextBox>("USBStatusLCValue").Text = "2";
                Assert.Contains("MSG: USB LOOPBACK TEST PASSED", Run(driver, "USBTestLB"));
            }
        }

        [Fact]
        public void StatisticsShowTheLoopbackClientsPackets()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<TextBox>("USBStatusLCValue").Text = "1";
                Run(driver, "USBTestLB");
                // This second run on the same form must report the packets from the loopback run
                // just before it, so the two runs must stay in this order.
                string output = Run(driver, "USBPrintStatus");
                Assert.Matches("m_h2t_pktcount +\t\t  :1004\n", output);
                Assert.Contains("MSG: USB PRINT STATISTICS COMPLETED", output);
            }
        }

        [Fact]
        public void ForceEeosCompletes()
        {
            using (FormDriver driver = new FormDriver())
            {
                Assert.Contains("MSG: EEOS ON USB SUCCESSFULLY COMPLETED", Run(driver, "USBStatusEEOS"));
            }
        }

        [Fact]
        public void PortWithoutEmulatorIsNotConnected()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Port index 5 is expected to fail with a not-connected error. The check for
                // "PASSED" proves no loopback result was printed as well.
                string output = Run(driver, "USBTestLB", 5);
                Assert.Contains("ERR: USB NOT CONNECTED", output);
                Assert.DoesNotContain("PASSED", output);
            }
        }
    }
}
