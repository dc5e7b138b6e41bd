/*
 * Drives the dbgjtag tab of the configuration form through FormDriver and checks the text that tab
 * prints. Each test ticks option boxes, clicks Start and waits until "@END-1" shows in the output
 * box. It then asserts on the command lines echoed after "CMD:" and on the answers below them. The
 * cases cover defaults quoted into the command, cleaned sweep lines, a board file, Stop before and
 * with nothing running, and a typed command.
 */
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class DbgjtagTests
    {
        /// <summary>Checks the test given, runs dbgjtag and returns the whole output.</summary>
        private static string Run(FormDriver driver, string test)
        {
            RichTextBox output = driver.Get<RichTextBox>("DJOutputEditBox");
            driver.Get<CheckBox>(test).Checked = true;
            driver.Click(5, "DJStartButton");
            // The tests treat "@END-1" as the close of the whole run: the board-file test ticks
            // two commands and finds both answers once it appears. Output asserted after this wait
            // is therefore complete.
            driver.WaitFor(() => output.Text.Contains("@END-1"));
            return output.Text;
        }

        [Fact]
        public void ResetShowsItsCommandAndTheAnswer()
        {
            using (FormDriver driver = new FormDriver())
            {
                // The pattern pins the exact command built from the form's default device
                // "sd560v2u" and port "0", each quoted, with -r for reset. The (.|\n)* parts let
                // any lines sit between the command, the answer and the end marker.
                Assert.Matches("@BEGIN-1\n\nCMD:dbgjtag.exe -d \"sd560v2u\" -p \"0\" -r\n(.|\n)*The adapter sd560v2u at 0 has been reset.(.|\n)*@END-1", Run(driver, "DJReset"));
            }
        }

        [Fact]
        public void FrequencySweepShowsCleanedResultLines()
        {
            using (FormDriver driver = new FormDriver())
            {
                // The bounds 12 to 14 are inclusive, so the sweep must print one passed line for
                // each of 12, 13 and 14 MHz.
                driver.Get<NumericUpDown>("DJLowFrequency").Value = 12;
                driver.Get<NumericUpDown>("DJHighFrequency").Value = 14;
                string output = Run(driver, "DJFrequencyTest");
                // The double spaces in the expected line are part of the cleaned format, so a line
                // with other spacing is not counted toward the three.
                Assert.Equal(3, Regex.Matches(output, "Frequency  1[234]  MHz:  passed\n").Count);
                // The cleaned output may hold none of these characters: pipe, backspace, backslash
                // or slash.
                Assert.DoesNotMatch("[|\b\\\\/]", output);
            }
        }

        [Fact]
        public void PathLengthAndIntegrityReadTheBoardFile()
        {
            string board = Path.Combine(FormDriver.Folder, "board file.dat");
            // One comment line and two device lines: cpu gives 6 bits and dsp gives none, so the
            // expected 14-bit total leaves 8 bits for dsp.
            File.WriteAllText(board, "# scan path\ncpu 6\ndsp\n");
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<CheckBox>("DJBoardFileCheckbox").Checked = true;
                driver.Get<TextBox>("DJBoardFile").Text = board;
                driver.Get<CheckBox>("DJPathLength").Checked = true;
                string output = Run(driver, "DJIntegrity");
                // The board file's -f comes before device and port, and the path-length test is
                // selected by -S pathlength.
                Assert.Contains("CMD:dbgjtag.exe -f \"" + board + "\" -d \"sd560v2u\" -p \"0\" -S pathlength\n", output);
                Assert.Contains("Scan path: 2 devices, 14 bits in total.", output);
                Assert.Contains("Scan path of 2 devices (14 bits) passed the integrity test.", output);
            }
        }

        [Fact]
        public void StopBeforeTheFirstCommandEndsStartsNoOtherCommand()
        {
            using (FormDriver driver = new FormDriver())
            {
                RichTextBox output = driver.Get<RichTextBox>("DJOutputEditBox");
                driver.Get<CheckBox>("DJReset").Checked = true;
                driver.Get<CheckBox>("DJPathLength").Checked = true;
                // Cancel is requested right after the click, so reset may still finish, but the
                // path-length command ticked second must never start.
                driver.Click(5, "DJStartButton");
                // Stop's first step, the flag that the worker reads before each command.
                driver.Get<BackgroundWorker>("wrkdbgjtag").CancelAsync();
                driver.WaitFor(() => output.Text.Contains("@END-1"));
                Assert.DoesNotContain("pathlength", output.Text);
            }
        }

        [Fact]
        public void StartRunsAfterStopWithNothingRunning()
        {
            using (FormDriver driver = new FormDriver())
            {
                // Stop with no run active must leave the tab able to start; the reset run below
                // proves it.
                driver.Click(5, "DJStopButton");
                Assert.Contains("The adapter sd560v2u at 0 has been reset.", Run(driver, "DJReset"));
            }
        }

        [Fact]
        public void TypedCommandRunsAsTyped()
        {
            using (FormDriver driver = new FormDriver())
            {
                // The device is unquoted and the port is hex, unlike the form's own quoted
                // defaults.
                driver.Get<TextBox>("DJCommandtextbox").Text = "dbgjtag.exe -d sd560v2e -p 0x7f000001 -r";
                string output = Run(driver, "DJCommandCheckBox");
                // The echoed line is the typed text unchanged except for " -o" appended at the
                // end.
                Assert.Contains("CMD:dbgjtag.exe -d sd560v2e -p 0x7f000001 -r -o\n", output);
                Assert.Contains("The adapter sd560v2e at 0x7f000001 has been reset.", output);
            }
        }
    }
}
