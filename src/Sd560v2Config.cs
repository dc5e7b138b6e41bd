/*
 * Runs three kinds of emulator jobs from a tabbed form, each on its own BackgroundWorker. The
 * first runs dbgjtag.exe command lines through cmd and streams their output. The second calls the
 * SD_DTC_CONF_Main entry of sd_dtc_conf.dll with C-style argv arguments, plus callbacks for output
 * and for yes/no answers. The third writes a batch file of pings and an arp -a redirect, then
 * filters the resulting ARP table by MAC range and subnet. Every tab follows the same pattern: a
 * click handler validates input into fields, locks its controls and starts the worker, and DoWork
 * reads those fields and hands text to ProgressChanged, which appends it to a rich text box on the
 * UI thread. RunWorkerCompleted then unlocks the controls, and the tabs share
 * FormCurrentDirectory, the SaveIPAddress list and the IP conversion helpers.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime.Serialization.Formatters.Soap;

namespace Sd560v2Config
{
    public partial class Sd560v2Config : Form
    {
        /////////////////////DBGJTAG////////////////////////////////////////////////
        #region UserVariables
        private int DJTestCount;
        /// <summary>
        /// Base dbgjtag command (optional board file, adapter, port) built by DJStartButton_Click;
        /// DoWork appends each selected test's options to this same string.
        /// </summary>
        private string dbgjtagCommand;
        private Process dbgjtagCmdProc;
        /// <summary>
        /// Five rows of [name, options] in the fixed order reset, pathlength, integrity, frequency,
        /// generic command; rows whose box was not ticked stay null and DoWork skips them, so the
        /// tests run in this order whatever order the boxes were ticked in.
        /// </summary>
        private string[,] dbgjtagCommands;
        /// <summary>
        /// Read mode for frequency test output: "ReadLine" until the early-finish prompt appears,
        /// then "Read" for block reads; DoWork sets it back to "ReadLine" for each row.
        /// </summary>
        private string nextcommand;
        #endregion UserVariables

        #region UserDefinedFunctions
        /**************************************************************************
        FUNCTION NAME : freezedbgjtagboxes
        DESCRIPTION   : Enables or disables the dbgjtag controls while a test runs
        INPUT PARAMETERS : value
        RETURN VALUE     : NONE
        **************************************************************************/
        private void freezedbgjtagboxes(bool value)
        {
            // DJStopButton and the two frequency boxes are not in this list, so Stop stays usable
            // while everything that shapes the command is locked.
            DJAdapterComboBox.Enabled = value;
            DJAddressCombobox.Enabled = value;
            DJStartButton.Enabled = value;
            DJReset.Enabled = value;
            DJPathLength.Enabled = value;
            DJIntegrity.Enabled = value;
            DJFrequencyTest.Enabled = value;
            DJBoardFileCheckbox.Enabled = value;
            DJBoardFile.Enabled = value;
            DJBoardFileBrowseButton.Enabled = value;
            DJCommandtextbox.Enabled = value;
            DJCommandCheckBox.Enabled = value;
        }

        /// <summary>
        /// Builds the command set on the UI thread and stores it in fields before the worker
        /// starts; wrkdbgjtag_DoWork only reads them.
        /// </summary>
        private void DJStartButton_Click(object sender, EventArgs e)
        {
            // A new array each click, so a test unticked since the last run leaves its row null
            // instead of keeping old options.
            dbgjtagCommands = new string[5, 2];
            dbgjtagCommand = "";
            string adapter;
            string address = DJAddressCombobox.Text;
            adapter = DJAdapterComboBox.Text;
            if (adapter == "sd560v2e")
            {
                if (!IsValidIP(address))
                {
                    MessageBox.Show("\t!!!       ERROR      !!!\nPlease enter a valid IP address for ethernet adapter\n", "Sd560v2Config");
                    return;
                }
                address = "0x" + convertiptohex(address);
                address = address.ToLower();
            }
            // Example without a board file: adapter sd560v2u, address 0 gives dbgjtag.exe -d
            // "sd560v2u" -p "0"; with Reset ticked DoWork then runs that plus " -r".
            if (DJBoardFileCheckbox.Checked)
            {
                dbgjtagCommand = "dbgjtag.exe -f \"" + DJBoardFile.Text + "\" -d \"" + adapter + "\" -p \"" + address + "\"";
            }
            else
            {
                dbgjtagCommand = "dbgjtag.exe -d \"" + adapter + "\" -p \"" + address + "\"";
            }
            if (DJReset.Checked)
            {
                dbgjtagCommands[0, 0] = "reset";
                dbgjtagCommands[0, 1] = " -r";
            }
            if (DJPathLength.Checked)
            {
                dbgjtagCommands[1, 0] = "pathlength";
                dbgjtagCommands[1, 1] = " -S pathlength";
            }
            if (DJIntegrity.Checked)
            {
                dbgjtagCommands[2, 0] = "integrity";
                dbgjtagCommands[2, 1] = " -S integrity";
            }
            if (DJFrequencyTest.Checked)
            {
                dbgjtagCommands[3, 0] = "frequency";
                // Example: low 10 and high 50 append " -G range, lowest=10MHz,highest=50Mhz -o" to
                // the base command.
                dbgjtagCommands[3, 1] = " -G range, lowest=" + DJLowFrequency.Value.ToString() + "MHz,highest=" + DJHighFrequency.Value.ToString() + "Mhz -o";
            }
            if (DJCommandCheckBox.Checked)
            {
                // The generic row is run by cmd as typed plus " -o", without the base command, so
                // the text must name its own program and adapter options.
                dbgjtagCommands[4, 0] = "genericCommand";
                dbgjtagCommands[4, 1] = DJCommandtextbox.Text + " -o";
            }
            // While a run is active a click never starts a second one: it does nothing if
            // cancellation is already pending, otherwise it requests cancellation.
            if (wrkdbgjtag.CancellationPending && wrkdbgjtag.IsBusy)
            {
                return;
            }
            if (wrkdbgjtag.IsBusy)
            {
                wrkdbgjtag.CancelAsync();
                return;
            }
            // The counter numbers the @BEGIN-n marker that RunWorkerCompleted closes with @END-n;
            // the three tab pages at the given indexes stay disabled until RunWorkerCompleted
            // enables them again.
            freezedbgjtagboxes(false);
            DJTestCount++;
            DJOutputEditBox.AppendText("\n@BEGIN-" + DJTestCount + "\n");
            DisableTabPageByIndex(Sd560v2USB, EthTabIndex);
            DisableTabPageByIndex(Sd560v2USB, DtcConfTabIndex);
            DisableTabPageByIndex(Sd560v2USB, EthfastTabIndex);
            wrkdbgjtag.RunWorkerAsync();
        }

        /// <summary>
        /// Removes every |, backspace, hyphen, backslash and slash, which also drops hyphens and
        /// minus signs from real text, then turns each run of spaces into exactly two spaces.
        /// </summary>
        private string CleanFrequencyOutput(string output)
        {
            output = output.Replace("|", "");
            output = output.Replace("\u0008", "");
            output = output.Replace("-", "");
            output = output.Replace("\\", "");
            output = output.Replace("/", "");
            // Example: "a b" and "a     b" both become "a  b", because even a single space is
            // replaced.
            return Regex.Replace(output, "\\u0020+", "  ");
        }

        /// <summary>
        /// Runs each selected row as its own cmd process in row order, streaming stdout through
        /// ReportProgress while the process lives and flushing what remains when it exits.
        /// Cancellation is checked before each row starts and after each read.
        /// </summary>
        private void wrkdbgjtag_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int index = 0; index < 5; index++)
            {
                string command = "";
                nextcommand = "ReadLine";
                if (dbgjtagCommands[index, 1] == null)
                    continue;

                // Only the generic row replaces the base command; every other row is base command
                // plus its options.
                if (dbgjtagCommands[index, 0] == "genericCommand")
                    command = dbgjtagCommands[index, 1];
                else
                    command = dbgjtagCommand + dbgjtagCommands[index, 1];

                // Checked before the process starts, so a cancel between two tests skips every
                // later test.
                if (wrkdbgjtag.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Echoes the full command into the output box before it runs.
                wrkdbgjtag.ReportProgress(0, new string[] { "\nCMD:" + command + "\n" });
                dbgjtagCmdProc = new Process();
                dbgjtagCmdProc.StartInfo.FileName = "cmd";
                // cmd /c runs the command and exits, so the cmd process exit marks the end of the
                // test; no window opens and both streams are redirected.
                dbgjtagCmdProc.StartInfo.Arguments = "/c" + command;
                dbgjtagCmdProc.StartInfo.UseShellExecute = false;
                dbgjtagCmdProc.StartInfo.CreateNoWindow = true;
                dbgjtagCmdProc.StartInfo.RedirectStandardOutput = true;
                dbgjtagCmdProc.StartInfo.RedirectStandardError = true;
                // Relative names such as dbgjtag.exe and the board file resolve against the
                // startup directory, not whatever directory is current at this moment.
                Directory.SetCurrentDirectory(FormCurrentDirectory);
                dbgjtagCmdProc.Start();
                // Stderr is drained asynchronously so a full stderr pipe cannot stall the child
                // while this thread blocks on stdout.
                Task<string> errors = dbgjtagCmdProc.StandardError.ReadToEndAsync();

                bool frequencyTest = dbgjtagCommands[index, 0] == "frequency";
                string output;
                bool exited = false;
                int progress = 0;
                // WaitForExit(100) is only a minimum poll period: the stdout reads below block
                // until data arrives, so a silent process holds the loop inside a read.
                while (!exited)
                {
                    exited = dbgjtagCmdProc.WaitForExit(100);
                    if (exited)
                        break;

                    // Progress cycles 1 to 100 and then 0; the ProgressChanged handler ignores it.
                    progress++;
                    if (progress > 100)
                        progress = 0;

                    if (frequencyTest)
                    {
                        if (nextcommand == "ReadLine")
                        {
                            output = dbgjtagCmdProc.StandardOutput.ReadLine();
                            if (output != null)
                            {
                                // After the early-finish prompt the tool writes partial lines, so
                                // ReadLine would wait for a newline; switching to block reads
                                // shows that text as it comes.
                                if (output.IndexOf("press any key to finish early") != -1)
                                    nextcommand = "Read";
                                wrkdbgjtag.ReportProgress(progress, new string[] { output + "\n" });
                            }
                        }
                        else
                        {
                            char[] buffer = new char[300];
                            // ReadBlock returns once it has 300 characters or the stream ends;
                            // count can be less than 300 only at the end.
                            int count = dbgjtagCmdProc.StandardOutput.ReadBlock(buffer, 0, 300);
                            output = CleanFrequencyOutput(new string(buffer, 0, count));
                            wrkdbgjtag.ReportProgress(progress, new string[] { output });
                        }
                    }
                    else
                    {
                        // At end of stream ReadLine returns null, which is reported here as a bare
                        // newline.
                        output = dbgjtagCmdProc.StandardOutput.ReadLine();
                        wrkdbgjtag.ReportProgress(progress, new string[] { output + "\n" });
                    }

                    // Close only releases this Process object; the dbgjtag.exe process itself is
                    // killed by DJStopButton_Click.
                    if (wrkdbgjtag.CancellationPending)
                    {
                        e.Cancel = true;
                        dbgjtagCmdProc.Close();
                        dbgjtagCmdProc = null;
                        return;
                    }
                }

                // After exit the rest of stdout is read in one piece and the whole stderr text is
                // appended after it, so error output appears at the end of each test's output.
                output = dbgjtagCmdProc.StandardOutput.ReadToEnd();
                // Result waits for the stderr task, which finishes once the pipe closes at process
                // exit.
                output += errors.Result;
                if (frequencyTest)
                    output = CleanFrequencyOutput(output);
                wrkdbgjtag.ReportProgress(0, new string[] { output });

                // Releases the process before the next row creates a new one in the same field.
                if (dbgjtagCmdProc != null)
                {
                    dbgjtagCmdProc.Close();
                    dbgjtagCmdProc = null;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call; only the first element of the string
        /// array carries text.
        /// </summary>
        private void wrkdbgjtag_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string output = ((string[])e.UserState)[0];
            // Empty chunks, such as a zero-length final ReadToEnd, add nothing to the box.
            if (output != "" && output != null)
            {
                TestPutMsg(DJOutputEditBox, output);
            }
        }

        private void wrkdbgjtag_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TestPutErrMsg(DJOutputEditBox, e.Error.Message + "\n");
            }
            freezedbgjtagboxes(true);
            EnableTabPageByIndex(Sd560v2USB, EthTabIndex);
            EnableTabPageByIndex(Sd560v2USB, DtcConfTabIndex);
            EnableTabPageByIndex(Sd560v2USB, EthfastTabIndex);
            DJOutputEditBox.AppendText("@END-" + DJTestCount + "\n");
        }

        /// <summary>
        /// Clears the box and writes the same banner as the DTC tab's clear button.
        /// </summary>
        private void DJCLrButton_Click(object sender, EventArgs e)
        {
            DJOutputEditBox.Text = "";
            DJOutputEditBox.AppendText("Contoso Configuration Utility\n\n");
        }

        /// <summary>
        /// The cancel request is seen by DoWork only between reads; killing dbgjtag.exe lets cmd
        /// exit so a blocked read returns and the loop can see the exit or the cancellation.
        /// </summary>
        private void DJStopButton_Click(object sender, EventArgs e)
        {
            wrkdbgjtag.CancelAsync();
            KillWindowsProcess("dbgjtag.exe");
        }

        /// <summary>
        /// Picks a single .dat board file; its path is quoted into the -f option when the board
        /// file box is ticked.
        /// </summary>
        private void DJBoardFileBrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select one or more files";
            dialog.ShowReadOnly = true;
            dialog.Multiselect = false;
            dialog.Filter = "Board files (*.dat)|*.dat|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                DJBoardFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// The board file path is editable only while its box is ticked, matching whether -f is
        /// added.
        /// </summary>
        private void DJBoardFileCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            DJBoardFile.Enabled = DJBoardFileCheckbox.Checked;
            DJBoardFileBrowseButton.Enabled = DJBoardFileCheckbox.Checked;
        }

        /// <summary>
        /// The frequency range boxes are editable only while the frequency test is ticked.
        /// </summary>
        private void DJFrequencyTest_CheckedChanged(object sender, EventArgs e)
        {
            DJLowFrequency.Enabled = DJFrequencyTest.Checked;
            DJHighFrequency.Enabled = DJFrequencyTest.Checked;
        }

        private void DJCommandCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DJCommandtextbox.Enabled = DJCommandCheckBox.Checked;
        }

        /**************************************************************************
        FUNCTION NAME : DJDCSaveIPAddress
        DESCRIPTION   : Keeps a valid IP address typed on the dbgjtag or dtcconf tab
        INPUT PARAMETERS : NONE
        RETURN VALUE     : NONE
        **************************************************************************/
        private void DJDCSaveIPAddress()
        {
            // Both address boxes are checked, so a valid address typed on either tab is kept for
            // both; duplicates and invalid text are skipped.
            foreach (string address in new string[] { DJAddressCombobox.Text, DCAddressComboBox.Text })
            {
                if (IsValidIP(address) && !SaveIPAddress.Contains(address))
                {
                    SaveIPAddress.Add(address);
                }
            }
        }

        /**************************************************************************
        FUNCTION NAME : AddAdapterAddresses
        DESCRIPTION   : Fills the address list for the adapter chosen
        INPUT PARAMETERS : adapter, address
        PROCESS
            [1] sd560v2u lists the USB port numbers
            [2] sd560v2e lists the IP addresses saved so far
        RETURN VALUE     : NONE
        **************************************************************************/
        private void AddAdapterAddresses(ComboBox adapter, ComboBox address)
        {
            // Clearing the text as well as the items means any typed address is lost unless
            // DJDCSaveIPAddress ran first.
            address.Items.Clear();
            address.Text = "";
            if (adapter.Text == "sd560v2u")
            {
                // USB ports are listed as 0 to MAX_PC_PORTS - 1, i.e. 0 to 15.
                for (int port = 0; port < MAX_PC_PORTS; port++)
                {
                    address.Items.Add(port.ToString());
                }
            }
            else if (adapter.Text == "sd560v2e")
            {
                // The Ethernet list is the saved IP addresses in the order they were first saved;
                // any other adapter leaves the list empty.
                address.Items.AddRange(SaveIPAddress.ToArray());
            }
            // Selects the first entry when there is one, so the address box is never left blank
            // while items exist.
            if (address.Items.Count > 0)
            {
                address.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Saves the typed address before AddAdapterAddresses clears the box, so switching to
        /// Ethernet keeps it as a choice.
        /// </summary>
        private void DJAdapterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DJAdapterComboBox.Text == "sd560v2e")
            {
                DJDCSaveIPAddress();
            }
            AddAdapterAddresses(DJAdapterComboBox, DJAddressCombobox);
        }
        #endregion UserDefinedFunctions

        #region Communication_Members_DTCConf

        #region DLLImports
        /// <summary>
        /// The DTC configuration DLL is bound at runtime: LoadLibrary plus GetProcAddress yield
        /// SD_DTC_CONF_Main, and FreeLibrary releases it when the form closes.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32")]
        public static extern bool FreeLibrary(IntPtr hModule);
        #endregion DLLImports

        #region Variables
        /// <summary>
        /// Module handle of sd_dtc_conf.dll; zero until the first Start click loads it.
        /// </summary>
        private IntPtr DCDll;
        private int DCTestCount;
        private string DCCommand;
        /// <summary>
        /// Answer handoff: ProgressChanged on the UI thread stores "y" or "n" here, and DCGetInput
        /// on the worker thread waits for it and consumes it.
        /// </summary>
        private string DCInput;
        private string DCAdapter;
        private string DCAddress;
        private string DCArguments;
        /// <summary>
        /// The callback delegates are held in fields so they stay reachable while native code may
        /// call them; RunWorkerCompleted drops them.
        /// </summary>
        private DCCallBackOutput DCCBOutput;
        private DCCallBackInput DCCBInput;
        /// <summary>
        /// Null until the DLL entry has been bound; it is bound once and reused until the form
        /// closes.
        /// </summary>
        private SD_DTC_CONF_Main sd_dtcconfmain = null;
        /// <summary>
        /// Prompt texts searched for in DLL output; when either appears, ProgressChanged asks the
        /// user Yes/No and passes the answer back through DCInput.
        /// </summary>
        public const string DC_RestoreDefault = "This operation will restore the DTC default settings.  All configuration variable changes to this point will be lost.  Proceed y)es or n)o:";
        public const string DC_UpdateDefault = "This operation will update the DTC firmware.  Proceed y)es or n)o:";
        /// <summary>
        /// Collects output from the DCGetOutput callback during dcgetipmask; callers empty it
        /// before each call.
        /// </summary>
        private string DCFirmwareString;
        private string DCSafeMode;
        private string DCProductName;
        private int DCUpdateTestCount;
        #endregion Variables

        #region UserDefinedFunctions
        // Entering the tab is taken from its selection: Mono raises a TabPage's Enter at every
        // focus change inside the page, which would clear the arguments as Start is clicked.
        private void Sd560v2USB_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == dtcconf)
            {
                dtcconf_Enter(sender, e);
            }
        }

        /// <summary>
        /// Resets the tab each time it is selected: stops a running DTC job, clears the output and
        /// arguments, and enables Start.
        /// </summary>
        private void dtcconf_Enter(object sender, EventArgs e)
        {
            // A stop already requested is left to finish rather than being requested again.
            if (wrkdtcconf.CancellationPending)
            {
                return;
            }
            if (wrkdtcconf.IsBusy)
            {
                wrkdtcconf.StopImmediately();
                return;
            }
            DCOutputEditBox.Text = "";
            DCOutputEditBox.AppendText("Contoso Configuration Utility\n\n");
            // The browse button is only meaningful for update, whose argument is a firmware file.
            if (DCCommandCombobox.Text == "update")
            {
                DCArgumentsBrowse.Enabled = true;
            }
            else
            {
                DCArgumentsBrowse.Enabled = false;
            }
            DCArgumentsTextBox.Text = "";
            DCStartButton.Enabled = true;
        }

        /**************************************************************************
        FUNCTION NAME : freezedtcconfboxes
        DESCRIPTION   : Makes few functionalities enable/disable
        INPUT PARAMETERS : value
        PROCESS
            [1] If value is true mkes few functionalities enable
            [2] Else makes few functionalities disable
        RETURN VALUE     : NONE
        **************************************************************************/
        private void freezedtcconfboxes(bool value)
        {
            // Stop is changed only for boot and update, and Browse only for update; for other
            // commands those buttons keep their current state.
            DCCommandCombobox.Enabled = value;
            DCArgumentsTextBox.Enabled = value;
            DCAddressComboBox.Enabled = value;
            DCAdapterCombobox.Enabled = value;
            DCStartButton.Enabled = value;
            if (DCCommand == "boot" || DCCommand == "update")
            {
                DCStopButton.Enabled = value;
            }
            if (DCCommand == "update")
            {
                DCArgumentsBrowse.Enabled = value;
            }
        }

        /// <summary>
        /// Output callback the DLL calls on the worker thread; ReportProgress moves each text to
        /// the UI thread.
        /// </summary>
        private void DCPrintOutput(string output)
        {
            wrkdtcconf.ReportProgress(0, new String[] { output });
        }

        /// <summary>
        /// Alternative output callback used by dcgetipmask, which needs the text as data rather
        /// than shown on screen.
        /// </summary>
        private void DCGetOutput(string output)
        {
            DCFirmwareString += output;
        }

        /// <summary>
        /// Input callback the DLL calls on the worker thread; it polls every 100 ms with no time
        /// limit until DCInput is non-empty.
        /// </summary>
        private string DCGetInput()
        {
            while (true)
            {
                if ((DCInput != null) && (DCInput != ""))
                    break;
                else
                {
                    Thread.Sleep(100);
                    continue;
                }
            }
            // Taking the answer empties DCInput, so the next prompt waits for a new answer instead
            // of reusing this one.
            string input = DCInput;
            DCInput = "";
            return input;
        }

        /// <summary>
        /// Browse is enabled only for the update command.
        /// </summary>
        private void DCCommandCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DCArgumentsBrowse.Enabled = DCCommandCombobox.Text == "update";
        }

        /// <summary>
        /// The chosen firmware path replaces the whole arguments text.
        /// </summary>
        private void DCArgumentsBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select the firmware file";
            dialog.Multiselect = false;
            dialog.Filter = "All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                DCArgumentsTextBox.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Same as the dbgjtag adapter box: save a typed IP before the address list is rebuilt.
        /// </summary>
        private void DCAdapterCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DCAdapterCombobox.Text == "sd560v2e")
            {
                DJDCSaveIPAddress();
            }
            AddAdapterAddresses(DCAdapterCombobox, DCAddressComboBox);
        }

        private void DCClrOptButton_Click(object sender, EventArgs e)
        {
            DCOutputEditBox.Text = "";
            DCOutputEditBox.AppendText("Contoso Configuration Utility\n\n");
        }

        /**************************************************************************
        FUNCTION NAME : DCIPValuesValid
        DESCRIPTION   : Checks the IP values of a set command before it is sent
        INPUT PARAMETERS : NONE
        PROCESS
            [1] ipAddress and ipGateway must be valid IP addresses, ipNetmask a valid netmask.
            [2] a new ipAddress must lie in the range of the netmask and gateway; those not
                given in the same command are read from the emulator.
        RETURN VALUE     : true when every value is valid
        **************************************************************************/
        private bool DCIPValuesValid()
        {
            // Checks only ipAddress, ipNetmask and ipGateway arguments; anything else passes
            // through for the DLL to judge. If a key repeats, the last value is the one used for
            // the range check.
            string address = null;
            string netmask = null;
            string gateway = null;
            foreach (string argument in DCArguments.Split(' '))
            {
                // Text after the first '='; an argument without '=' keeps its whole text, since
                // IndexOf gives -1 and the substring starts at 0.
                string value = argument.Substring(argument.IndexOf('=') + 1);
                if (argument.StartsWith("ipAddress="))
                    address = value;
                else if (argument.StartsWith("ipNetmask="))
                    netmask = value;
                else if (argument.StartsWith("ipGateway="))
                    gateway = value;
                else
                    continue;
                // Netmask values go through IsSubnetValid, address and gateway through IsValidIP;
                // the first bad value is reported in red and nothing is sent.
                if (argument.StartsWith("ipNetmask=") ? !IsSubnetValid(value) : !IsValidIP(value))
                {
                    TestPutErrMsg(DCOutputEditBox, "ERROR: invalid value " + argument + "\n");
                    return false;
                }
            }
            // Without a new ipAddress there is no range to check, so valid netmask or gateway
            // values alone pass.
            if (address == null)
            {
                return true;
            }
            if (netmask == null || gateway == null)
            {
                bool read;
                // Emptied so the DLL output collected by dcgetipmask holds only this query's
                // answer.
                DCFirmwareString = "";
                string[] values = dcgetipmask(netmask == null, gateway == null, out read);
                if (!read)
                {
                    return false;
                }
                // Gateway is filled before netmask because the index depends on whether netmask
                // was still missing. When both were read, values are [netmask, gateway] and
                // gateway takes [1]; when only the gateway was read it sits in [0].
                gateway = gateway ?? values[netmask == null ? 1 : 0];
                netmask = netmask ?? values[0];
            }
            if (!IsIpInRange(netmask, gateway, address))
            {
                TestPutErrMsg(DCOutputEditBox, "ERROR: ipAddress " + address + " is not in the range of ipNetmask " + netmask + " and ipGateway " + gateway + "\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the form values into fields that DoWork and dcgetipmask read, loads the DLL if
        /// needed, validates set commands, then starts the worker.
        /// </summary>
        private void DCStartButton_Click(object sender, EventArgs e)
        {
            DCCommand = DCCommandCombobox.Text;
            DCAdapter = DCAdapterCombobox.Text;
            DCAddress = DCAddressComboBox.Text;
            // Trimmed so leading or trailing spaces add no empty arguments to the validation
            // split.
            DCArguments = DCArgumentsTextBox.Text.Trim();
            if (DCAdapter == "sd560v2e")
            {
                if (!IsValidIP(DCAddress))
                {
                    MessageBox.Show("\t!!!       ERROR      !!!\nPlease enter a valid IP address for ethernet adapter\n", "Sd560v2Config");
                    return;
                }
                DCAddress = "0x" + convertiptohex(DCAddress);
            }
            // Loaded once from the startup directory; later clicks reuse the bound delegate.
            if (sd_dtcconfmain == null)
            {
                DCDll = LoadLibrary(Path.Combine(FormCurrentDirectory, "sd_dtc_conf.dll"));
                IntPtr main = GetProcAddress(DCDll, "SD_DTC_CONF_Main");
                // A missing DLL or missing entry both end with a zero pointer, reported in red;
                // sd_dtcconfmain stays null so the next click tries again.
                if (main == IntPtr.Zero)
                {
                    TestPutErrMsg(DCOutputEditBox, "ERROR: sd_dtc_conf.dll not found in " + FormCurrentDirectory + "\n");
                    return;
                }
                sd_dtcconfmain = (SD_DTC_CONF_Main)Marshal.GetDelegateForFunctionPointer(main, typeof(SD_DTC_CONF_Main));
            }
            // Validation comes after loading because DCIPValuesValid may call the DLL through
            // dcgetipmask, using DCAdapter and DCAddress set above.
            if (DCCommand == "set" && !DCIPValuesValid())
            {
                return;
            }
            freezedtcconfboxes(false);
            DCTestCount++;
            DCOutputEditBox.AppendText("\n@BEGIN-" + DCTestCount + "\n");
            wrkdtcconf.RunWorkerAsync();
        }

        private void DCStopButton_Click(object sender, EventArgs e)
        {
            wrkdtcconf.StopImmediately();
        }

        private void wrkdtcconf_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] arguments = DCArguments.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] argv = new string[4 + arguments.Length];
            argv[0] = "";
            argv[1] = DCCommand;
            argv[2] = DCAdapter;
            argv[3] = DCAddress;
            arguments.CopyTo(argv, 4);
            DCCBOutput = new DCCallBackOutput(DCPrintOutput);
            DCCBInput = new DCCallBackInput(DCGetInput);
            Directory.SetCurrentDirectory(FormCurrentDirectory);
            // Blocks this worker thread until the DLL returns; meanwhile output arrives through
            // DCPrintOutput and answers through DCGetInput.
            sd_dtcconfmain(argv.Length, argv, DCCBOutput, DCCBInput);
        }

        /// <summary>
        /// Text starting with ERROR: is shown in red, all other text in the default colour.
        /// </summary>
        private void wrkdtcconf_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string output = ((string[])e.UserState)[0];
            if (output.StartsWith("ERROR:"))
            {
                TestPutErrMsg(DCOutputEditBox, output);
            }
            else
            {
                TestPutMsg(DCOutputEditBox, output);
            }
            // On a restore or update prompt the modal Yes/No box blocks the UI thread; its answer
            // unblocks DCGetInput on the worker thread.
            if (output.IndexOf(DC_RestoreDefault) != -1 || output.IndexOf(DC_UpdateDefault) != -1)
            {
                DialogResult answer = MessageBox.Show(output, "Sd560v2Config", MessageBoxButtons.YesNo);
                DCInput = (answer == DialogResult.Yes) ? "y" : "n";
            }
        }

        /// <summary>
        /// An exception from the DLL call is shown in red; the callbacks are dropped only after the
        /// native call has returned.
        /// </summary>
        private void wrkdtcconf_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TestPutErrMsg(DCOutputEditBox, e.Error.Message + "\n");
            }
            DCCBOutput = null;
            DCCBInput = null;
            freezedtcconfboxes(true);
            DCOutputEditBox.AppendText("@END-" + DCTestCount + "\n");
        }

        /// <summary>
        /// Frees the DLL and clears the delegate so nothing points into the unloaded module.
        /// </summary>
        private void Sd560v2Config_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DCDll != IntPtr.Zero)
            {
                FreeLibrary(DCDll);
                DCDll = IntPtr.Zero;
                sd_dtcconfmain = null;
            }
        }
        #endregion UserDefinedPrototypes
        /**************************************************************************
        FUNCTION NAME : dcgetipmask
        DESCRIPTION   : gets the ip netmask and/or gateway.
        INPUT PARAMETERS : DoReadNetmask, DoReadGateway
    	PROCESS
    		[1] builds the "get" arguments for the requested values.
            [2] invokes the process by running dll.
            [3] Read is set to true when the values were read.
        RETURN VALUE     : string[]
        **************************************************************************/
        private string[] dcgetipmask(bool DoReadNetmask, bool DoReadGateway, out bool Read)
        {
            // Runs the DLL synchronously on the calling thread with a "get" command for the
            // netmask, the gateway or both, collecting output through DCGetOutput. Read is true
            // only when non-error text came back. The local callback hides the DCCBOutput field.
            DCCallBackOutput DCCBOutput = new DCCallBackOutput(DCGetOutput);
            int Argcount = 0;
            string[] Output = new string[2];
            Read = false;
            // Both values need six argv slots, one value needs five; ""/get/adapter/address take
            // the first four.
            if (DoReadNetmask & DoReadGateway)
            {
                Argcount = 6;
            }
            else
            {
                Argcount = 5;
            }
            if (sd_dtcconfmain != null)
            {
                string[] argv = new string[Argcount];
                argv[0] = "";
                argv[1] = "get";
                argv[2] = DCAdapter;
                argv[3] = DCAddress;
                if (Argcount == 6)
                {
                    argv[4] = "ipNetmask";
                    argv[5] = "ipGateway";
                }
                if (Argcount == 5)
                {
                    if (DoReadNetmask)
                        argv[4] = "ipNetmask";
                    else if (DoReadGateway)
                        argv[4] = "ipGateway";
                }
                Directory.SetCurrentDirectory(FormCurrentDirectory);
                // No input callback is passed because a get command asks nothing.
                sd_dtcconfmain(Argcount, argv, DCCBOutput, null);
                // Empty output leaves Read false, as does output containing ERROR:, which is shown
                // in red and discarded.
                if (DCFirmwareString != "")
                {
                    if (DCFirmwareString.IndexOf("ERROR:") != -1)
                    {
                        TestPutErrMsg(DCOutputEditBox, DCFirmwareString);
                        DCFirmwareString = "";
                    }
                    else
                    {
                        if (Argcount == 6)
                        {
                            // Expects one name=value line per requested value, in the requested
                            // order: netmask first, then gateway.
                            string[] getstring = DCFirmwareString.Split('\n');
                            Output[0] = getstring[0].Substring(getstring[0].IndexOf('=') + 1);
                            Output[1] = getstring[1].Substring(getstring[1].IndexOf('=') + 1);
                            Read = true;
                        }
                        if (Argcount == 5)
                        {
                            Output[0] = DCFirmwareString.Substring(DCFirmwareString.IndexOf('=') + 1).Replace("\n", "");
                            Read = true;
                        }
                    }
                }
            }
            return Output;
        }
        #endregion Communication_Members_DTCConf

        #region Communication_Members_USBStatus
        #region UserVariables

        private const string ServerAppName = "\\sd560v2u_server.exe";
        /// <summary>
        /// 121 is the Win32 error code for a semaphore timeout.
        /// </summary>
        private const int ERROR_SEM_TIMEOUT = 121;
        private uint STAT_PASS = 0x00;
        private uint STAT_FAIL = 0x01;
        private uint STAT_SERVER_NOT_RUNNING = 0x02;
        private string DtcIoPipeName;
        private Microsoft.Win32.SafeHandles.SafeFileHandle ghPipe;
        private System.IO.FileStream ghDataPipe;

        const Int32 CMD_SD_FIND_USB_DEVICES = 13; // Find XDS560v2 devices on USB port 
        const Int32 CMD_SD_GET_USB_SRLNO = 14; // Get serial numbers of all XDS560v2 devices on USB port 
        const Int32 CMD_SD_KILL_SERVER = 15;
        const Int32 MAX_SRL_NO_LENGTH = 32;
        const Int32 MSG_BODY_SIZE = 4023;
        const Int32 MAX_TI_BUFFER_SIZE = 4096;

        /// <summary>
        /// Standard Win32 access, disposition and flag values in the form CreateFile takes.
        /// </summary>
        const UInt32 GENERIC_READ = 0x80000000;
        const UInt32 GENERIC_WRITE = 0x40000000;
        const UInt32 OPEN_EXISTING = 3;
        const UInt32 FILE_FLAG_OVERLAPPED = 0x40000000;

        const Int32 SYSCMD_REBOUND = 2;
        const Int32 SYSCMD_GET_STATS = 14;                   // get XDS560 stats
        const Int32 SYSCMD_GET_STATS_EX = 79;                   // get extendedXDS560 stats
        const Int32 XDS560V2_TI_EEOS = 80;

        #region Variables

        const Int32 MAX_SERVERS = 2;
        const Int32 MAX_CLIENTS = 10;
        const UInt32 SD_SERVER_QUERY_KEY = 0xF1D7915F;   // server queskey
        /// <summary>
        /// Upper bound of the USB port numbers offered by AddAdapterAddresses.
        /// </summary>
        const Int32 MAX_PC_PORTS = 16;

        private string USBStatEmuPortAddress = "";
        private IntPtr hUsb = IntPtr.Zero;
        private int USBStatTestCount;
        private int TestCount = 0;
        #endregion Variables

        private System.Diagnostics.Process NetCmdProc;
        private string ethcommand;
        #endregion UserVariables

        #region DLLImports
        /// <summary>
        /// Win32 named-pipe and process functions; SetLastError lets callers read the Win32 error
        /// after a failure.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool WaitNamedPipe(string lpNamedPipeName, UInt32 nTimeOut);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern SafeFileHandle CreateFile(string pipeName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplate);

        [DllImport("kernel32.dll")]
        private static extern bool CreateProcess(
            string lpApplicationName,
            string lpCommandLine,
            IntPtr lpProcessAttributes,
            IntPtr lpThreadAttributes,
            bool bInheritHandles,
            UInt32 dwCreationFlags,
            IntPtr lpEnvironment,
            string lpCurrentDirectory,
            ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Connection functions of sd560v2u_io.dll; DTC_IO_Open hands back a connection handle that
        /// is later passed to DTC_IO_Close.
        /// </summary>
        [DllImport("sd560v2u_io.dll")]
        private static extern DTC_IO_STATUS DTC_IO_Open(
            string address,
            string service,
            out IntPtr connection);

        [DllImport("sd560v2u_io.dll")]
        private static extern void DTC_IO_Close(IntPtr connection);

        /// <summary>
        /// pOutBuffer is marshalled as an array the native side writes into, so the caller
        /// allocates it at full size; RetCount returns how many values came back.
        /// </summary>
        [DllImport("sd560v2u_io.dll")]
        private static extern DTC_IO_STATUS SD_DTC_IO_Execute_Command(IntPtr          connection,
                                                                   int              Command,
                                                                   uint             NoofParms,
                                                                   uint[]           pInBuffer,
                                                                   [Out][MarshalAs(UnmanagedType.LPArray)]uint[]
                                                                                    pOutBuffer,
                                                                   out uint         RetCount,
                                                                   int              ServerID,
                                                                   int              ClientID,
                                                                   ref XDS560_CLIENT_STATS RetStats);

        [DllImport("sd560v2u_io.dll")]
        private static extern DTC_IO_STATUS DTC_IO_Local_Id(
            IntPtr connection, out uint local_id);
        #endregion DLLImports

        #endregion Communication_Members_USBStatus

        #region Communication_Members_ETHConfig
        #region UserVariables
        /// <summary>
        /// Search inputs set by Find_Click and EthMacRangeValid and read later by EthSearch and
        /// EthListArpCache after the worker finishes.
        /// </summary>
        private string ipaddress;
        private string subnetaddress;
        private string startmacaddress;
        private string endmacaddress;
        private string BatchFileName;
        private string ArpCacheTableName;
        #endregion UserVariables
        #region UserDefinedFunctions
        private bool IsValidIP(string strIPAddressField)
        {
            string pattern = "^(\\d{1,2}|1\\d\\d|2[0-4]\\d|25[0-5])(\\.(\\d{1,2}|1\\d\\d|2[0-4]\\d|25[0-5])){3}$";
            return Regex.IsMatch(strIPAddressField, pattern);
        }

        private bool IsSubnetValid(string strIPAddressField)
        {
            string pattern = "^\\b(255).(\\d{1,2}|1\\d\\d|2[0-4]\\d|25[0-5])\\.(\\d{1,2}|1\\d\\d|2[0-4]\\d|25[0-5])\\.(\\d{1,2}|1\\d\\d|2[0-4]\\d|25[0-5]?)\\b";
            return Regex.IsMatch(strIPAddressField, pattern);
        }

        /// <summary>
        /// One byte per dotted part; Convert.ToByte throws for a part that is not a number or is
        /// over 255.
        /// </summary>
        private byte[] convertiptobyte(string ip)
        {
            string[] parts = ip.Split('.');
            byte[] bytes = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                bytes[i] = Convert.ToByte(parts[i]);
            }
            return bytes;
        }

        private string convertiptohex(string ip)
        {
            return BitConverter.ToString(convertiptobyte(ip)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Six two-digit hex groups joined by hyphens, the MAC form arp -a prints on Windows.
        /// </summary>
        private const string MacAddressPattern = "^([0-9a-fA-F]{2}-){5}[0-9a-fA-F]{2}$";
        /// <summary>
        /// True for the fast search, which skips the pings and the subnet filter; it also selects
        /// which tab's list, label and progress bar the shared handlers use.
        /// </summary>
        private bool EthFastFind;

        /**************************************************************************
        FUNCTION NAME : EthMacRangeValid
        DESCRIPTION   : Reads the MAC address range of the EthernetAdvanced tab
        INPUT PARAMETERS : NONE
        RETURN VALUE     : true when both are hex MAC addresses and start <= end
        **************************************************************************/
        private bool EthMacRangeValid()
        {
            // The six boxes of each MAC are joined with hyphens, so each box must hold exactly two
            // hex digits.
            startmacaddress = String.Join("-", new string[] { startmac1.Text, startmac2.Text, startmac3.Text, startmac4.Text, startmac5.Text, startmac6.Text });
            endmacaddress = String.Join("-", new string[] { endmac1.Text, endmac2.Text, endmac3.Text, endmac4.Text, endmac5.Text, endmac6.Text });
            // Compared as 48-bit numbers, e.g. 00-11-22-33-44-55 is 0x001122334455; equal start
            // and end allow a single MAC.
            if (!Regex.IsMatch(startmacaddress, MacAddressPattern) || !Regex.IsMatch(endmacaddress, MacAddressPattern)
                || Convert.ToUInt64(startmacaddress.Replace("-", ""), 16) > Convert.ToUInt64(endmacaddress.Replace("-", ""), 16))
            {
                MessageBox.Show("\t!!!       ERROR      !!!\nPlease enter a valid MAC address range\n", "Sd560v2Config");
                return false;
            }
            return true;
        }

        /**************************************************************************
        FUNCTION NAME : EthSearch
        DESCRIPTION   : Finds the emulators on the network
        INPUT PARAMETERS : fast
        PROCESS
            [1] writes the batch file: unless fast, a ping for each host address of
                the subnet, then the arp -a line that writes the ARP cache table.
            [2] runs it on wrkethtest; RunWorkerCompleted lists the emulators.
        RETURN VALUE     : NONE
        **************************************************************************/
        private void EthSearch(bool fast)
        {
            // A search already running is left alone; the click does nothing.
            if (wrkethtest.IsBusy)
            {
                return;
            }
            EthFastFind = fast;
            // The batch file sits in the startup directory; the ARP table goes to the folder and
            // name given on the Configuration tab.
            BatchFileName = Path.Combine(FormCurrentDirectory, EthBatchFileName.Text);
            ArpCacheTableName = Path.Combine(EthARPFilePath.Text, EthARPFileName.Text);
            using (StreamWriter batch = new StreamWriter(BatchFileName))
            {
                if (!fast)
                {
                    // Network is the own address ANDed with the mask; hosts run from network + 1
                    // up to, but not including, the broadcast address.
                    uint mask = Convert.ToUInt32(convertiptohex(subnetaddress), 16);
                    uint network = Convert.ToUInt32(convertiptohex(ipaddress), 16) & mask;
                    for (uint host = network + 1; host < (network | ~mask); host++)
                    {
                        // One echo with a 100 ms timeout per host, rebuilt as dotted text from the
                        // shifted bytes; the pings fill the system ARP cache that arp -a then
                        // prints.
                        batch.WriteLine("ping -n 1 -w 100 " + (host >> 24) + "." + (host >> 16 & 255) + "." + (host >> 8 & 255) + "." + (host & 255));
                    }
                }
                // Writes the ARP cache to the table file, which EthListArpCache reads after the
                // batch ends.
                batch.WriteLine("arp -a > \"" + ArpCacheTableName + "\"");
            }
            // Closing the writer before this point flushes the batch file before cmd runs it.
            ethcommand = "/c\"" + BatchFileName + "\"";
            // Both Find buttons stay disabled until RunWorkerCompleted, and the timer animates the
            // progress bar meanwhile.
            Find.Enabled = false;
            EthernetFind.Enabled = false;
            timer1.Start();
            wrkethtest.RunWorkerAsync();
        }

        /**************************************************************************
        FUNCTION NAME : EthListArpCache
        DESCRIPTION   : Lists the emulators of the ARP cache table (arp -a layout)
        INPUT PARAMETERS : list, status
        PROCESS
            [1] keeps the entries whose MAC lies in the range and, unless fast, whose
                IP lies in the subnet.
            [2] shows MAC, IP and IP in hex, and the count.
        RETURN VALUE     : NONE
        **************************************************************************/
        private void EthListArpCache(ListView list, Label status)
        {
            // In fast mode mask and network are both 0, so every IP passes the subnet test and
            // only the MAC range filters.
            uint mask = EthFastFind ? 0 : Convert.ToUInt32(convertiptohex(subnetaddress), 16);
            uint network = EthFastFind ? 0 : Convert.ToUInt32(convertiptohex(ipaddress), 16) & mask;
            ulong start = Convert.ToUInt64(startmacaddress.Replace("-", ""), 16);
            ulong end = Convert.ToUInt64(endmacaddress.Replace("-", ""), 16);
            list.Items.Clear();
            foreach (string line in File.ReadAllLines(ArpCacheTableName))
            {
                string[] entry = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (entry.Length != 3 || !IsValidIP(entry[0]) || !Regex.IsMatch(entry[1], MacAddressPattern))
                {
                    continue;
                }
                ulong mac = Convert.ToUInt64(entry[1].Replace("-", ""), 16);
                if ((Convert.ToUInt32(convertiptohex(entry[0]), 16) & mask) == network && mac >= start && mac <= end)
                {
                    // Columns are MAC, dotted IP and the IP as eight lowercase hex digits.
                    list.Items.Add(new ListViewItem(new string[] { entry[1], entry[0], convertiptohex(entry[0]) }));
                }
            }
            status.Text = list.Items.Count + " emulator(s) found";
        }

        /// <summary>
        /// The full search needs a valid own address and netmask to compute the ping range.
        /// </summary>
        private void Find_Click(object sender, EventArgs e)
        {
            ipaddress = ip1.Text + "." + ip2.Text + "." + ip3.Text + "." + ip4.Text;
            subnetaddress = subnet1.Text + "." + subnet2.Text + "." + subnet3.Text + "." + subnet4.Text;
            if (!IsValidIP(ipaddress) || !IsSubnetValid(subnetaddress))
            {
                MessageBox.Show("\t!!!       ERROR      !!!\nPlease enter a valid IP address and subnet mask\n", "Sd560v2Config");
                return;
            }
            if (EthMacRangeValid())
            {
                EthSearch(false);
            }
        }

        /// <summary>
        /// The fast search skips the IP checks because it neither pings nor filters by subnet.
        /// </summary>
        private void EthernetFind_Click(object sender, EventArgs e)
        {
            if (EthMacRangeValid())
            {
                EthSearch(true);
            }
        }

        /// <summary>
        /// Only requests cancellation; wrkethtest_DoWork kills cmd at its next 100 ms poll.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            wrkethtest.CancelAsync();
        }

        private void EthClearList_Click(object sender, EventArgs e)
        {
            EthIPMACListBox.Items.Clear();
            EthStatuslabel.Text = "";
        }

        private void EthernetClearList_Click(object sender, EventArgs e)
        {
            EthernetListView.Items.Clear();
            EthernetStatuslabel.Text = "";
        }

        /// <summary>
        /// Advances the bar of the active search by 5 and wraps past Maximum; with Maximum 100, 100
        /// becomes 105 % 101 = 4.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            ProgressBar bar = EthFastFind ? EthernetProgressBar : progressBar1;
            bar.Value = (bar.Value + 5) % (bar.Maximum + 1);
        }

        /// <summary>
        /// Runs the batch file through cmd with no redirected output and polls every 100 ms, so a
        /// cancel takes effect within about 100 ms.
        /// </summary>
        private void wrkethtest_DoWork(object sender, DoWorkEventArgs e)
        {
            NetCmdProc = new Process();
            NetCmdProc.StartInfo.FileName = "cmd";
            NetCmdProc.StartInfo.Arguments = ethcommand;
            NetCmdProc.StartInfo.UseShellExecute = false;
            NetCmdProc.StartInfo.CreateNoWindow = true;
            Directory.SetCurrentDirectory(FormCurrentDirectory);
            NetCmdProc.Start();
            while (!NetCmdProc.WaitForExit(100))
            {
                if (wrkethtest.CancellationPending)
                {
                    // Kill ends the cmd process; e.Cancel makes RunWorkerCompleted report the
                    // search as cancelled.
                    NetCmdProc.Kill();
                    e.Cancel = true;
                    break;
                }
            }
            NetCmdProc.Close();
        }

        /// <summary>
        /// Resets the timer, both bars and both Find buttons in every case, then shows the error,
        /// the cancel, or the emulators found.
        /// </summary>
        private void wrkethtest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // EthFastFind chooses which tab's label and list receive the result, the same one the
            // search started from.
            Label status = EthFastFind ? EthernetStatuslabel : EthStatuslabel;
            timer1.Stop();
            progressBar1.Value = 0;
            EthernetProgressBar.Value = 0;
            Find.Enabled = true;
            EthernetFind.Enabled = true;
            if (e.Error != null)
            {
                status.Text = e.Error.Message;
            }
            else if (e.Cancelled)
            {
                status.Text = "Search cancelled";
            }
            else
            {
                EthListArpCache(EthFastFind ? EthernetListView : EthIPMACListBox, status);
            }
        }

        /// <summary>
        /// A save dialog, since the batch file is written rather than read.
        /// </summary>
        private void EthBatchFileBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = "Select the batch file";
            dialog.Filter = "Batch files (*.bat)|*.bat|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                EthBatchFileName.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Sets only the folder; the file name comes from EthARPFileName.
        /// </summary>
        private void EthARPFilePathBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                EthARPFilePath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Tests whether ipadd lies from the gateway up to the last host below the broadcast
        /// address, comparing the four bytes from most to least significant.
        /// </summary>
        private bool IsIpInRange(string netmask, string gateway, string ipadd)
        {
            byte[] lowerBytes = convertiptobyte(gateway);
            byte[] maskBytes = convertiptobyte(netmask);
            byte[] ipBytes = convertiptobyte(ipadd);
            byte[] upperBytes = new byte[lowerBytes.Length];
            for (int i = 0; i < lowerBytes.Length; i++)
            {
                // Upper bound is the gateway with every host bit set, i.e. the broadcast address.
                upperBytes[i] = (byte)(lowerBytes[i] | (maskBytes[i] ^ 255));
            }
            upperBytes[lowerBytes.Length - 1]--;

            bool onLowerBound = true;
            bool onUpperBound = true;
            // The bound flags record whether the bytes so far equal that bound; once a byte is
            // strictly inside, that bound no longer limits later bytes and the loop stops when
            // neither applies.
            for (int i = 0; i < lowerBytes.Length && (onLowerBound | onUpperBound); i++)
            {
                if ((onLowerBound && ipBytes[i] < lowerBytes[i]) || (onUpperBound && ipBytes[i] > upperBytes[i]))
                {
                    return false;
                }
                onLowerBound &= ipBytes[i] == lowerBytes[i];
                onUpperBound &= ipBytes[i] == upperBytes[i];
            }
            return true;
        }
        #endregion UserDefinedFunctions
        #endregion Communication_Members_ETHConfig


        /////////////////////////////////////////////////////////////////////////
        private string FormCurrentDirectory;
        private StatePersistence persist;
        /// <summary>
        /// IP addresses typed on the dbgjtag or DTC tabs, without duplicates, offered as address
        /// choices for the Ethernet adapter.
        /// </summary>
        private ArrayList SaveIPAddress;
        /// <summary>
        /// Indexes of the tab pages locked while a dbgjtag run is active.
        /// </summary>
        private const int EthfastTabIndex = 2;
        private const int EthTabIndex = 3;
        private const int DtcConfTabIndex = 4;

        public Sd560v2Config()
        {
            InitializeComponent();
            // Captured once at start; every worker sets the current directory back to it because
            // file dialogs can change the process working directory.
            FormCurrentDirectory = Directory.GetCurrentDirectory();
            SaveIPAddress = new ArrayList();
            persist = new StatePersistence(this);
            // Selects the first adapter in each adapter box so both tabs start on a known adapter.
            DJAdapterComboBox.SelectedIndex = 0;
            DCAdapterCombobox.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts the caret at the end before appending so new text never lands inside a user
        /// selection, then scrolls to it.
        /// </summary>
        private void TestPutMsg(RichTextBox OutputBox, string Message)
        {
            OutputBox.SelectionStart = OutputBox.TextLength;
            OutputBox.AppendText(Message);
            OutputBox.ScrollToCaret();
        }

        /// <summary>
        /// The red colour applies to the empty selection at the end, so only the appended text is
        /// red; the default colour is restored afterwards for later messages.
        /// </summary>
        private void TestPutErrMsg(RichTextBox OutputBox, string Message)
        {
            OutputBox.SelectionStart = OutputBox.TextLength;
            OutputBox.SelectionColor = Color.Red;
            TestPutMsg(OutputBox, Message);
            OutputBox.SelectionColor = OutputBox.ForeColor;
        }

        /// <summary>
        /// Disables the whole page, so its controls cannot be used even though the tab can still be
        /// selected.
        /// </summary>
        private void DisableTabPageByIndex(TabControl Tabs, int Index)
        {
            Tabs.TabPages[Index].Enabled = false;
        }

        private void EnableTabPageByIndex(TabControl Tabs, int Index)
        {
            Tabs.TabPages[Index].Enabled = true;
        }

        #region DesignerVariables
        private IContainer components;
        private FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Timer timer1;
        private BackgroundWorker wrkethtest;
        private BackgroundWorker wrkdbgjtag;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem documentationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private StatusBar statusBar1;
        private StatusBarPanel statusBarPanel1;
        private TabPage dbgjtag;
        private Button DJStopButton;
        private ComboBox DJAddressCombobox;
        private Button DJStartButton;
        private Label DJAddressLabel;
        private ComboBox DJAdapterComboBox;
        private Label DJAdapterLabel;
        private GroupBox DJOutputGroupBox;
        private Button DJCLrButton;
        private RichTextBox DJOutputEditBox;
        private TabPage dtcconf;
        private Button DCStopButton;
        private ComboBox DCAddressComboBox;
        private Button DCArgumentsBrowse;
        private Button DCStartButton;
        private TextBox DCArgumentsTextBox;
        private Label DCArgumentsLabel;
        private Label DCAddressLabel;
        private ComboBox DCAdapterCombobox;
        private Label DCAdapterLabel;
        private ComboBox DCCommandCombobox;
        private Label DCCommandLabel;
        private GroupBox DCOutputGroupBox;
        private Button DCClrOptButton;
        private RichTextBox DCOutputEditBox;
        private TabPage Configuration;
        private TextBox EthARPFileName;
        private TextBox EthARPFilePath;
        private TextBox EthBatchFileName;
        private TextBox ConfigFileEditor;
        private Label label4;
        private Button EthARPFilePathBrowse;
        private Button EthBatchFileBrowse;
        private Button ConfigFileEditorBrowse;
        private Label label3;
        private Label label2;
        private Label label1;
        private TabPage EthernetAdvanced;
        private TextBox subnet3;
        private TextBox subnet2;
        private TextBox subnet1;
        private TextBox subnet4;
        private TextBox ip3;
        private TextBox ip2;
        private TextBox ip1;
        private TextBox ip4;
        private TextBox endmac3;
        private TextBox endmac2;
        private TextBox endmac1;
        private TextBox endmac4;
        private TextBox endmac5;
        private TextBox endmac6;
        private TextBox startmac3;
        private TextBox startmac4;
        private TextBox startmac5;
        private TextBox startmac6;
        private TextBox startmac2;
        private TextBox startmac1;
        private Label Label_SubnetMask;
        private Label Label_IPAddress;
        private Button Cancel;
        private Button Find;
        private Label MacAddEnd;
        private Label MacAddStart;
        private GroupBox EthOutputGrpBox;
        private Button EthClearList;
        private Label EthStatuslabel;
        private ProgressBar progressBar1;
        private ListView EthIPMACListBox;
        private ColumnHeader MacAddress;
        private ColumnHeader Display_IPAddress;
        private ColumnHeader IPAddress_hex;
        private TabPage USBStatus;
        private TextBox USBStatusLCValue;
        private RadioButton USBStatusEEOS;
        private ComboBox USBStatEmuPortNo;
        private Label USBStatEmuPortNumberLabel;
        private Button USBStatusStop;
        private Label USBStatusLC;
        private Button USBStatusStart;
        private GroupBox groupBox1;
        private ProgressBar usbstsprogressbar;
        private Button USBStatusClrOutput;
        private RichTextBox USBStatOut;
        private RadioButton USBPrintStatus;
        private RadioButton USBTestLB;
        private TabPage USB;
        private RadioButton EditOpts;
        private ComboBox EmuPortnum;
        private Label EmuPortNo;
        private Button browse;
        private TextBox ServerPCPath;
        private GroupBox OUTPUT;
        private Button OutputClear;
        private RichTextBox USBOutput;
        private RadioButton killServer;
        private RadioButton FindConnected;
        private Button Start;
        private Label SvrAppPath;
        private TabControl Sd560v2USB;
        private CheckBox DJFrequencyTest;
        private CheckBox DJIntegrity;
        private CheckBox DJPathLength;
        private CheckBox DJReset;
        private TabPage Ethernet;
        private Button EthernetCancel;
        private Button EthernetFind;
        private GroupBox groupBox3;
        private Button EthernetClearList;
        private Label EthernetStatuslabel;
        private ProgressBar EthernetProgressBar;
        private ListView EthernetListView;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ProgressBar progressBar2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label DJHighFreqLabel;
        private Label DJLowFreqLabel;
        private Button DJBoardFileBrowseButton;
        private TextBox DJBoardFile;
        private CheckBox DJBoardFileCheckbox;
        private NumericUpDown DJHighFrequency;
        private NumericUpDown DJLowFrequency;
        private TextBox DJCommandtextbox;
        private CheckBox DJCommandCheckBox;
        #endregion DesignerVariables
    }
}
