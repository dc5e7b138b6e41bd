/*
 * Drives an emulator server over a named pipe, and a USB device through a native I/O layer, from a
 * Windows Forms tab. Start_Click connects with InitPipe, which may launch the server. It then
 * lists devices with PipeSendRecvData and PipeGetSerialNumber, or stops the server with
 * PipeKillServer. Requests are packed into char buffers by the Put helpers and sent by Writepipe;
 * replies come back through Readpipe and are unpacked by the Get helpers. The shared handles
 * ghPipe and ghDataPipe are set by InitPipe and closed at the end of Start_Click. A
 * BackgroundWorker runs the loopback, statistics and force-EEOS actions on a device it opens in
 * DoWork, and RunWorkerCompleted closes that device and unlocks the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.IO.Pipes;
using System.IO;
using System.Globalization;
using System.Management;
using System.Text.RegularExpressions;

namespace Sd560v2Config
{
    public partial class Sd560v2Config : Form
    {
        // Send data to buffer
        private void Put8(ref char[] SendBuf, int Data, ref int index)
        {
            // Stores the value in the slot at index and advances index by one; the caller keeps
            // index as the running write position across Put calls.
            SendBuf[index++] = (char)Data;
        }
        private void Put16(ref char[] SendBuf, int Data, ref int index)
        {
            // Least significant part first, each shift in its own char slot, the same order Get16
            // reads back.
            SendBuf[index++] = (char)(Data);
            SendBuf[index++] = (char)(Data >> 8);
        }
        private void Put32(ref char[] SendBuf, int Data, ref int index)
        {
            // Four slots, least significant first, shifted by 0, 8, 16 and 24 bits; index ends
            // four past where it started, so a command byte plus two Put32 calls fills slots 0 to
            // 8.
            SendBuf[index++] = (char)(Data);
            SendBuf[index++] = (char)(Data >> 8);
            SendBuf[index++] = (char)(Data >> 16);
            SendBuf[index++] = (char)(Data >> 24);
        }

        // Recv data from buffer
        private void Get8(char[] RecvBuf, out int Data, ref int index)
        {
            // Reads one slot and advances index; replies come from Readpipe, so each slot holds a
            // value from 0 to 255.
            Data = RecvBuf[index++];
        }
        private void Get16(char[] RecvBuf, out int Data, ref int index)
        {
            // Little-endian: slots 0x34 then 0x12 give 0x1234.
            Data = RecvBuf[index++];
            Data = Data | (RecvBuf[index++] << 8);
        }

        /// <summary>
        /// Reads a little-endian value: bytes 04 03 02 01 give 0x01020304.
        /// </summary>
        private void Get32(char[] RecvBuf, out int Data, ref int index)
        {
            Data = RecvBuf[index++];
            Data = Data | (RecvBuf[index++] << 8);
            Data = Data | (RecvBuf[index++] << 16);
            Data = Data | (RecvBuf[index++] << 24);
        }


        private int Readpipe(ref char[] PipeInBuf)
        {
            // One Read call is made per reply, and whatever that call returns is treated as the
            // whole message.
            byte[] PipeReadBuf = new byte[MAX_TI_BUFFER_SIZE];

            // Cleared first so a zero-byte read leaves the caller with null; every caller checks
            // the returned count for 0 before touching the buffer.
            PipeInBuf = null;
            Int32 numRead = ghDataPipe.Read(PipeReadBuf, 0, MAX_TI_BUFFER_SIZE);
            if (numRead != 0)
            {
                // The whole read buffer is converted, not just the numRead bytes. Bytes past
                // numRead are left at zero, because the array is newly allocated. Latin-1 turns
                // each byte into the char of the same value.
                PipeInBuf = Encoding.GetEncoding(28591).GetChars(PipeReadBuf);
            }
            // The return is the byte count from the pipe, not the length of the converted buffer.
            return (numRead);
        }

        private void Writepipe(char[] PipeBuf, int MsgSize)
        {
            // The whole char buffer is encoded, but only the first MsgSize bytes are written, so
            // callers pass the exact message length: 1 for a bare command, 9 for a command plus
            // two 32-bit values.
            byte[] PipeWriteBuf = ASCIIEncoding.ASCII.GetBytes(PipeBuf);
            ghDataPipe.Write(PipeWriteBuf, 0, MsgSize);
            // Flush pushes the buffered FileStream data into the pipe before the caller blocks in
            // Readpipe for the reply.
            ghDataPipe.Flush();
        }

        private uint InitPipe(string ServerPath)
        {
            string ServerPC;
            bool ret = false;
            // A leading double backslash marks a UNC path to another machine; any other path is
            // treated as local and uses '.' as the pipe host.
            bool remote = ServerPath.StartsWith(@"\\");

            if (remote)
            {
                int index1 = ServerPath.IndexOf(@"\\") + @"\\".Length;
                // Searching from position 2 finds the backslash that ends the host name: for
                // \\srv\tools index1 is 2, index2 is 5, and ServerPC becomes srv.
                int index2 = ServerPath.IndexOf(@"\", @"\\".Length);

                // index1 -> start of servername
                // index2 -> length of servername = index2 - index1
                ServerPC = ServerPath.Substring(index1, (index2 - index1)) ;
            }
            else
            {
                ServerPC = ".";
            }


            // The kill option is checked before the find option, so with both ticked only the port
            // in EmuPortnum is tried and no server is started. Start_Click calls here only when at
            // least one of the two is ticked.
            if(killServer.Checked)
            {
                if (remote)
                {
                    // A remote server cannot be stopped from here, because KillServerProcess
                    // searches only the processes on this machine.
                    MessageBox.Show("\t\t\t!!! ERROR !!! \nCannot kill server while running remotely." +
                    "Please kill the server manually on the remote PC.\nNOTE:Server can be killed by logging on to the remote " +
                    "PC via remote desktop.", "Sd560v2Config");
                    return STAT_FAIL;
                }
                
                // For the local machine and port 2 this gives \\.\pipe\XDS560V2U_PIPE2.
                DtcIoPipeName = String.Concat(@"\\",ServerPC,@"\pipe\XDS560V2U_PIPE",EmuPortnum.Text);
                //Check for exsisting connection
                ret = WaitNamedPipe(DtcIoPipeName, 0);
                // False means no server instance answers on that port, so there is nothing to kill
                // and the caller gets a distinct status.
                if (ret == false)
                {
                    TestPutMsg(USBOutput, "MSG: NO SERVER RUNNING ON PORT NUMBER  " + EmuPortnum.Text +"\n");
                    return STAT_SERVER_NOT_RUNNING;
                }
            }
            else if(FindConnected.Checked)
            {
                //Check all pipes and find the first response
                for (int i = 0; i < MAX_PC_PORTS; i++)
                {
                    // Ports are tried from 0 upward, and the loop stops at the first pipe that
                    // answers, leaving DtcIoPipeName set to that port's name for CreateFile below.
                    DtcIoPipeName = String.Concat(@"\\", ServerPC, @"\pipe\XDS560V2U_PIPE", i);
                    ret = WaitNamedPipe(DtcIoPipeName, 0);
                    if (ret == true)
                    {
                        break;
                    }
                }
                
                // Reached only when no port from 0 to MAX_PC_PORTS - 1 answered.
                if(ret == false)
                {
                    //Create a new server if the remote server is not running
                    if (remote)
                    {
                        MessageBox.Show("\t\t\t!!! ERROR !!! \nServer not running.Please start the server manually on the remote" +
                        " PC and retry\nNOTE:Server can be started by logging on to remote PC via remote desktop", "Sd560v2Config");
                        return STAT_FAIL;
                    }
                    // The user picks the port for a new server; a value outside the accepted range
                    // aborts without starting anything.
                    int PortNum = CustomMessageBox.ShowBox();
                    if (PortNum > MAX_PC_PORTS || PortNum < 0)
                    {
                        TestPutErrMsg(USBOutput, "ERR: SERVER NOT RUNNING .. \nERR: START THE SERVER FROM THE SERVER APPLICATION PATH AND RESTART\n");
                        return STAT_FAIL;
                    }

                    // start server
                    string commandtype = "\"" + ServerPCPath.Text + "\\\\sd560v2u_server.exe\"" + " -n" + PortNum;
                    // The escaped literal puts two backslash characters between the folder text
                    // and the executable name, and -n passes the chosen port. KillServerProcess
                    // later rebuilds the same string to find this process by its command line.
                    STARTUPINFO si = new STARTUPINFO();
                    PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
                    // With no application name, CreateProcess takes the executable from the quoted
                    // first token of the command line; no handles are inherited and default
                    // creation flags are used.
                    bool retcr = CreateProcess(null, commandtype, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, null, ref si, out pi);
                    if (retcr == true)
                    {
                        // The process and thread handles are closed at once, since only the named
                        // pipe the server creates is used afterwards; closing them does not end
                        // the server.
                        CloseHandle(pi.hProcess);
                        CloseHandle(pi.hThread);
                        // Up to five waits of up to 20 seconds each, with a 100 ms pause between
                        // them, give the new server time to create its pipe. A timeout error ends
                        // the attempt at once; if all five waits fail without that error, control
                        // falls through to CreateFile with the last pipe name.
                        int retry = 5;
                        do
                        {
                            DtcIoPipeName = String.Concat(@"\\", ServerPC, @"\pipe\XDS560V2U_PIPE", PortNum);
                            if (WaitNamedPipe(DtcIoPipeName, 20 * 1000) == true)
                            {
                                break;
                            }
                            if (Marshal.GetLastWin32Error() == ERROR_SEM_TIMEOUT)
                            {
                                TestPutErrMsg(USBOutput, "ERR: Server Named Pipe was not created successfully\n");
                                return STAT_FAIL;
                            }
                            Thread.Sleep(100);
                        } while (--retry > 0);
        
                    }
                    else
                    {
                        TestPutErrMsg(USBOutput, "ERR: Failed to Start the server\n");
                        return STAT_FAIL;
                    }
                    
                }
            }
            //Create file pointer
            ghPipe = CreateFile(DtcIoPipeName,
                                GENERIC_READ | GENERIC_WRITE,
                                0U,
                                IntPtr.Zero,
                                OPEN_EXISTING,
                                FILE_FLAG_OVERLAPPED,
                                IntPtr.Zero);

            // CreateFile asks for read and write access, share mode 0 so the handle is not shared
            // with other openers, and overlapped I/O; an invalid handle means the pipe could not
            // be opened.
            if (ghPipe.IsInvalid)
            {
                TestPutErrMsg(USBOutput, "ERR: INVALID PIPE HANDLE\n");
                return STAT_FAIL;
            }
            // Create IO stream
            ghDataPipe = new FileStream(ghPipe, FileAccess.ReadWrite, MAX_TI_BUFFER_SIZE, true);

            // ghDataPipe wraps the handle with isAsync true, which has to match the overlapped
            // flag used when opening it; Readpipe and Writepipe both go through ghDataPipe.
            return STAT_PASS;
        }



        private uint PipeSendRecvData(out int NumConnected)
        {
            NumConnected = 0;
            // Both handles are assigned by InitPipe; a null here means no connection was opened.
            if ((ghDataPipe == null)||(ghPipe == null))
            {
                TestPutErrMsg(USBOutput, "ERR: NULL PIPE HANDLES\n");
                return STAT_FAIL;
            }
            // The request is a single command byte; the rest of the buffer stays zero and is not
            // sent.
            char[] PipeBuf = new char[MAX_TI_BUFFER_SIZE];
            Array.Clear(PipeBuf, 0, PipeBuf.Length);
            int index = 0;
            int MsgSize = 0;
            int CmdInMsg = 0;

            // Find Connected Emulators
            Put8(ref PipeBuf, CMD_SD_FIND_USB_DEVICES, ref index);
            Writepipe(PipeBuf, 1);

            char[] PipeInBuf = null;

            // Blocks until the server writes its reply to the device search.
            MsgSize = Readpipe(ref PipeInBuf);

            if (MsgSize == 0)
            {
                TestPutErrMsg(USBOutput, "ERR: PIPE READ FAILURE\n");
                return STAT_FAIL;
            }

            index = 0;
            int NoOfDevices = -1;
            Get8(PipeInBuf, out CmdInMsg, ref index);
            // Reply layout: the echoed command byte, a 32-bit status, then a 32-bit device count.
            // The value read into NoOfDevices is the status and is compared with STAT_PASS; the
            // count is read into NumConnected further down.
            Get32(PipeInBuf,out NoOfDevices , ref index);
            // A wrong echoed command and a failed status print different messages, but both return
            // STAT_FAIL and leave NumConnected at 0.
            if ((CmdInMsg != CMD_SD_FIND_USB_DEVICES) || (NoOfDevices != STAT_PASS))
            {
                if (CmdInMsg == CMD_SD_FIND_USB_DEVICES)
                {
                    if (NoOfDevices != STAT_PASS)
                    {
                        TestPutErrMsg(USBOutput, "ERR: SERVER OS VERSION FAILURE\n");
                    }
                }
                else
                {
                    TestPutErrMsg(USBOutput, "ERR: PIPE READ DATA INVALID\n");
                }

                return STAT_FAIL;
            }
            // Read from byte 5, right after the status; with one device attached, NumConnected
            // becomes 1.
            Get32(PipeInBuf, out NumConnected, ref index);

            return STAT_PASS;
        }


        private uint PipeGetSerialNumber(int DriverIndex, out string SrlNumber)
        {
            // Set to empty first, so every failure path still hands back a non-null string.
            SrlNumber = "";
            if ((ghDataPipe == null) || (ghPipe == null))
            {
                TestPutErrMsg(USBOutput, "ERR: NULL PIPE HANDLES\n");
                return STAT_FAIL;
            }
            char[] PipeBuf = new char[MAX_TI_BUFFER_SIZE];
            Array.Clear(PipeBuf, 0, PipeBuf.Length);
            int index = 0;
            int MsgSize = 0;
            int CmdInMsg = 0;
            int DataInMsg = 0;

            // The reply must echo CMD_SD_GET_USB_SRLNO in its first byte, or it is rejected.
            Put8(ref PipeBuf, CMD_SD_GET_USB_SRLNO, ref index);
            // The 9-byte request holds the command, the device index from 0 to NumConnected - 1,
            // and the number of serial characters wanted.
            Put32(ref PipeBuf, DriverIndex, ref index); 
            Put32(ref PipeBuf, MAX_SRL_NO_LENGTH, ref index);


            Writepipe(PipeBuf, 9);

            char[] PipeInBuf = null;
            
            MsgSize = Readpipe(ref PipeInBuf);
            if (MsgSize == 0)
            {
                TestPutErrMsg(USBOutput, "ERR: PIPE READ FAILURE\n");
                return STAT_FAIL;
            }
            index = 0;
            Get8(PipeInBuf, out CmdInMsg, ref index);
            // Same reply header as PipeSendRecvData: the echoed command at byte 0 and a 32-bit
            // status at bytes 1 to 4.
            Get32(PipeInBuf, out DataInMsg, ref index);
            if ((CmdInMsg != CMD_SD_GET_USB_SRLNO) || (DataInMsg != STAT_PASS))
            {
                if (CmdInMsg == CMD_SD_GET_USB_SRLNO)
                {
                    if (DataInMsg != STAT_PASS)
                    {
                        TestPutErrMsg(USBOutput, "ERR: SERVER OS VERSION FAILURE\n");
                    }
                }
                else
                {
                    TestPutErrMsg(USBOutput, "ERR: PIPE READ DATA INVALID\n");
                }

                return STAT_FAIL;
            }
            // Exactly MAX_SRL_NO_LENGTH characters are copied from byte 5 on. Any the server did
            // not send are zero from Readpipe's fresh buffer, and Start_Click trims them off.
            char[] srl_num = new Char[MAX_SRL_NO_LENGTH]; 
            for(int i = 0; i < MAX_SRL_NO_LENGTH; i++)
            {
                srl_num[i] = PipeInBuf[index + i];
            }
            SrlNumber = new string(srl_num);
            return STAT_PASS;
        }

        private void KillWindowsProcess(string ProcessName)
        {
            // Process names carry no extension, so the given name is reduced to its base name
            // before comparing. Every process with that name is killed, whatever its arguments.
            string ProcessNameExe = Path.GetFileNameWithoutExtension(ProcessName);
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (process.ProcessName == ProcessNameExe)
                {
                    process.Kill();
                }
            }

        }

        /// <summary>
        /// Only server processes whose WMI command line matches commandtype exactly are killed,
        /// quoting included. commandtype is the command line that InitPipe starts the server
        /// with; a server started with a different path or quoting is left running.
        /// </summary>
        private void KillServerProcess()
        {
            string commandtype = "\"" + ServerPCPath.Text + "\\\\sd560v2u_server.exe\"" + " -n" + EmuPortnum.Text;
            string ProcessNameExe = Path.GetFileNameWithoutExtension(ServerAppName);
            Process[] processes = Process.GetProcesses();
            
            foreach (Process process in processes)
            {
                if (process.ProcessName == ProcessNameExe)
                {
                    // Get the process command line wiith the Process ID
                    string pid = process.Id.ToString();
                    // WMI is queried for each candidate process to get its command line, which the
                    // Process class does not expose for other processes.
                    using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId=" + pid))
                    {
                        foreach (ManagementObject mo in Searcher.Get())
                        {
                            if (mo["CommandLine"].ToString() == commandtype)
                            {
                                process.Kill();
                            }

                        }
                    }

                }
            }
        }

        private uint PipeKillServer()
        {
            if ((ghDataPipe == null) || (ghPipe == null))
            {
                TestPutErrMsg(USBOutput, "ERR: NULL PIPE HANDLES\n");
                return STAT_FAIL;
            }
            char[] PipeBuf = new char[MAX_TI_BUFFER_SIZE];
            Array.Clear(PipeBuf, 0, PipeBuf.Length);
            int index = 0;


            // Kill Server
            Put8(ref PipeBuf, CMD_SD_KILL_SERVER, ref index);
            // Only the command byte is sent and no reply is read. The local server process whose
            // command line matches this port is then killed as well.
            Writepipe(PipeBuf, 1);

            KillServerProcess();

            TestPutMsg(USBOutput, "\nMSG: KILLED SERVER ON PORT NUMBER " + EmuPortnum.Text + "\n");

            // Returns STAT_PASS once the handles are present, whatever the outcome of the kill
            // request or the process search.
            return STAT_PASS;

        }

        private DTC_IO_STATUS TestLoopBack(IntPtr hUsb)
        {
            uint i, j, count;
            int loop_failures = 0;
            // Transfers of 1 to 1004 words are tested, one size per pass.
            const uint EXPECT_COUNT = 1005;
            DTC_IO_STATUS status = DTC_IO_STATUS.DTC_IO_SOK;
            XDS560_CLIENT_STATS xds560client;

            xds560client = new XDS560_CLIENT_STATS();
            // Each buffer is four times EXPECT_COUNT words, larger than the biggest transfer of
            // 1004 words.
            uint[] pAbuf = new uint[EXPECT_COUNT * 4];
            uint[] pBbuf = new uint[EXPECT_COUNT * 4];

            for (i = 1; i < EXPECT_COUNT; ++i)
            {
                Array.Clear(pAbuf, 0, pAbuf.Length);
                // Each pass fills the first i words with i, i+1, and so on; for i = 3 the words
                // sent are 3, 4, 5.
                for (j = 0; j < i; ++j)
                    pAbuf[j] = i + j;

                Array.Clear(pBbuf, 0, pBbuf.Length);
                count = 0;

                // A size passes only if the same words come back in pBbuf and count equals i; a
                // non-OK status from the call is returned at once.
                status = SD_DTC_IO_Execute_Command(hUsb, SYSCMD_REBOUND, i, pAbuf, pBbuf, out count, -1, -1, ref xds560client);
                if (status != DTC_IO_STATUS.DTC_IO_SOK)
                {
                    return (status);
                }

                // A wrong count stops the test at once with EFAIL, while word mismatches are only
                // counted, so every size is still tried.
                if (count == i)
                {
                    for (j = 0; j < i; ++j)
                    {
                        if (pAbuf[j] != pBbuf[j])
                        {
                            ++loop_failures;
                        }
                    }
                }
                else
                {
                    status = DTC_IO_STATUS.DTC_IO_EFAIL;
                    break;
                }
            }

            // Any mismatched word turns an otherwise successful run into EFAIL.
            if (loop_failures != 0)
                status = DTC_IO_STATUS.DTC_IO_EFAIL;

            return (status);
        }

        private void USBTestLB_CheckedChanged(object sender, EventArgs e)
        {
            // The loop count controls apply only to the loopback test, so they are enabled only
            // while it is ticked.
            if (USBTestLB.Checked)
            {
                USBStatusLC.Enabled = true;
                USBStatusLCValue.Enabled = true;
                USBStatusStart.Enabled = true;
                USBStatusStop.Enabled = false;
            }
            else
            {
                USBStatusLC.Enabled = false;
                USBStatusLCValue.Enabled = false;
            }
        }

        private void USBStatusClrOutput_Click(object sender, EventArgs e)
        {
            // Clears the statistics output and writes the fixed banner lines again.
            USBStatOut.Text = "";
            USBStatOut.AppendText("RenlaRix Configuration Utility\n\n");
            USBStatOut.AppendText("Supports: \n" + "XDS560V2 USB\n");
        }
        
        private void USBStatusStart_Click(object sender, EventArgs e)
        {
            // The port text is copied into a field before the worker starts, so DoWork builds the
            // device name from that copy instead of reading the control from the worker thread.
            USBStatEmuPortAddress = USBStatEmuPortNo.Text;      // Capture current Emu Port Num
            // A click while a cancel is already pending does nothing.
            if (wrkusbstatus.CancellationPending == true)
            {
                return;
            }
            // The same button stops a running worker; otherwise it starts a new run.
            if (wrkusbstatus.IsBusy)
            {
                wrkusbstatus.CancelAsync();
                wrkusbstatus.StopImmediately();
            }
            else
            {
                // DoWork and ProgressChanged read these check boxes during the run, and the boxes
                // cannot change while disabled; RunWorkerCompleted enables them again.
                USBStatusStop.Enabled = true;
                USBStatusStart.Enabled = false;
                USBTestLB.Enabled = false;
                USBStatusLCValue.Enabled = false;
                USBPrintStatus.Enabled = false;
                USBStatusEEOS.Enabled = false;
                USBStatEmuPortNumberLabel.Enabled = false;
                USBStatEmuPortNo.Enabled = false;

                USBStatOut.AppendText("\n");
                USBStatTestCount++;
                // The run number in the BEGIN marker is matched by the END marker that
                // RunWorkerCompleted writes.
                USBStatOut.AppendText("@BEGIN-"+USBStatTestCount+"\n");
                wrkusbstatus.RunWorkerAsync();
            }

        }

        private void wrkusbstatus_DoWork(object sender, DoWorkEventArgs e)
        {
            // The device name joins a fixed prefix with the port captured in USBStatusStart_Click.
            string emu_port_string = @"\\.\SD560:" + USBStatEmuPortAddress;

            int i = 0;

            // hUsb is a form field, so RunWorkerCompleted can close the device after any exit from
            // this method.
            hUsb = IntPtr.Zero;
            int progresspercent = 0;
            DTC_IO_STATUS stat = DTC_IO_STATUS.DTC_IO_SOK;
            UInt32 output_len = 0;
            CSHARP_XDS560_CLIENT_STATS xds560info;
            int servernumber, clientnumber;
            int XDS560V2_GET_CMD =0;
            int XDS560V2_TI_EEOS_Support = 0;

            if((wrkusbstatus.CancellationPending) == true)
            {
                e.Cancel = true;
            }
            xds560info = new CSHARP_XDS560_CLIENT_STATS();

            //open the device with the specified emulator
            if (DTC_IO_Open(emu_port_string, "dtc_io", out hUsb) != DTC_IO_STATUS.DTC_IO_SOK || hUsb == IntPtr.Zero)
            {
                // A failed open or a zero handle ends the run before any test; RunWorkerCompleted
                // closes hUsb only if it is non-zero.
                wrkusbstatus.CancelAsync();
                wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: USB NOT CONNECTED\n" });
                e.Cancel = true;
                return;
            }

            if (USBTestLB.Checked == true)
            {
                // Each pass of the loop runs the whole TestLoopBack size sweep once.
                int LoopCount = Convert.ToInt32(USBStatusLCValue.Text);
                for( i = 1; i <= LoopCount; i++)
                {
                    // Below 100 loops the bar shows real progress: 4 loops give 25, 50, 75, 100.
                    // From 100 loops up it steps by one per loop and goes from 100 back to 0, so
                    // it shows activity rather than a fraction.
                    if (LoopCount < 100)
                    {
                        progresspercent = i * 100 / LoopCount;
                    }
                    else 
                    {
                        progresspercent++;
                        if (progresspercent > 100)
                        {
                            progresspercent = 0;
                        }
                    }
                    // A failure is reported and cancellation is requested; the CancellationPending
                    // check below then ends the run.
                    if (TestLoopBack(hUsb) != DTC_IO_STATUS.DTC_IO_SOK)
                    {
                        wrkusbstatus.CancelAsync();
                        wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: USB LOOPBACK FAILED AT LOOPCOUNT " + i + "\n" });
                    }
                    wrkusbstatus.ReportProgress(progresspercent);

                    if ((wrkusbstatus.CancellationPending) == true)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            if ((USBPrintStatus.Checked == true) || (USBStatusEEOS.Checked == true))
            {
               
                uint[] InBuf = new uint[2];
                uint[] OutBuf = new uint[2];

                // The query sends two words, the query key and 0, through the rebound command. A
                // server that knows the query returns the key in word 0 and its feature bits in
                // word 1.
                InBuf[0] = SD_SERVER_QUERY_KEY;
                InBuf[1] = 0;

                Array.Clear(OutBuf, 0, OutBuf.Length);

                //The server query command is not supported on all servers. Need a way to differenciate between legacy and newer servers.
                if (SD_DTC_IO_Execute_Command(hUsb, SYSCMD_REBOUND, 2, InBuf, OutBuf, out output_len, -1, -1, ref xds560info.StatusStructure) != DTC_IO_STATUS.DTC_IO_SOK)
                {
                    wrkusbstatus.CancelAsync();
                    wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: FAILED TO READ Features from the server\n" });
                    e.Cancel = true;
                    return;
                }

                // If the words are only echoed back, word 1 is 0 and no feature bit is set, so the
                // older statistics command is chosen and force-EEOS stays unsupported. If the
                // length or key does not match, both values stay 0.
                if ((output_len == 2) && (OutBuf[0] == SD_SERVER_QUERY_KEY))
                {
                    // The extended per-client statistics command is used only when every bit of
                    // its number is set in the features. Otherwise the older command is used.
                    if ((OutBuf[1] & SYSCMD_GET_STATS_EX) == SYSCMD_GET_STATS_EX)
                        XDS560V2_GET_CMD = SYSCMD_GET_STATS_EX; /* new per client status command */
                    else
                        XDS560V2_GET_CMD = SYSCMD_GET_STATS; /* old status command */

                    // Force-EEOS is allowed only when the server reports every bit of its number.
                    if ((OutBuf[1] & XDS560V2_TI_EEOS) == XDS560V2_TI_EEOS)
                        XDS560V2_TI_EEOS_Support = XDS560V2_TI_EEOS; /* TI EEOS command */ 
                }
            }
            if (USBPrintStatus.Checked)
            {
                if ((wrkusbstatus.CancellationPending) == true)
                {
                    e.Cancel = true;
                    return;
                }

                // Check Local ID
                uint localId = 0;
                if(DTC_IO_Local_Id(hUsb, out localId) != DTC_IO_STATUS.DTC_IO_SOK)
                {
                    wrkusbstatus.CancelAsync();
                    wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: FAILED TO READ DTC_IO_Local_Id\n" });
                    e.Cancel = true;
                    return;
                }
                // The low four bits of the local id give the client number that the loop below
                // skips.
                uint mylocalId = (localId & 0xFu);
                // Every server and client pair is queried except the local client number, so each
                // server gets MAX_CLIENTS - 1 requests.
                for (servernumber = 0; servernumber < MAX_SERVERS; servernumber++)
                {
                    for (clientnumber = 0; clientnumber < MAX_CLIENTS; clientnumber++)
                    {
                        if (clientnumber != mylocalId)
                        {
                            xds560info.Client = clientnumber;
                            xds560info.Server = servernumber;
                            // A failed request is reported and cancellation is requested; the
                            // structure is still checked below, and the CancellationPending test
                            // then ends the run.
                            stat = SD_DTC_IO_Execute_Command(hUsb, XDS560V2_GET_CMD, 0, null, null, out output_len, servernumber, clientnumber, ref xds560info.StatusStructure);
                            if (stat != DTC_IO_STATUS.DTC_IO_SOK)
                            {
                                wrkusbstatus.CancelAsync();
                                wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: FAILED SD_DTC_IO_Execute_Command ON READING STATUS\n" });
                            }
                            // Entries with a zero size or zero version are not reported.
                            if ((xds560info.StatusStructure.StructSz != 0) && (xds560info.StatusStructure.Version != 0))
                            {
                                // The struct is copied into a one-element array, so later requests
                                // that overwrite xds560info do not change what the UI thread
                                // prints. The array type tells ProgressChanged that this is a
                                // statistics entry.
                                wrkusbstatus.ReportProgress(0, new CSHARP_XDS560_CLIENT_STATS[] { xds560info });
                            }

                            if ((wrkusbstatus.CancellationPending) == true)
                            {
                                e.Cancel = true;
                                return;
                            }
                            
                        }
                    }
                }
             }

            if(USBStatusEEOS.Checked)
            {
                if ((wrkusbstatus.CancellationPending) == true)
                {
                    e.Cancel = true;
                    return;
                }
                // Force-EEOS is sent only when the feature query set XDS560V2_TI_EEOS_Support; an
                // EINVALIDOP reply is shown as unsupported and cancels the run.
                if (XDS560V2_TI_EEOS_Support == XDS560V2_TI_EEOS)
                {
                    stat = SD_DTC_IO_Execute_Command(hUsb, XDS560V2_TI_EEOS, 0, null, null, out output_len, -1, -1, ref xds560info.StatusStructure);
                    if (stat == DTC_IO_STATUS.DTC_IO_EINVALIDOP)
                    {
                        wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: USB FORCE EEOS Command is not supported\n" });
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    // Without the feature bit the command is never sent.
                    wrkusbstatus.ReportProgress(progresspercent, new String[] { "ERR: USB FORCE EEOS Command is not supported\n" });
                    e.Cancel = true;
                    return;
                }

            }
        }

        private void wrkusbstatus_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This branch treats UserState as a string array. A null state comes from the plain
            // ReportProgress calls in the loopback loop and only moves the bar.
            if ((USBTestLB.Checked) || (USBStatusEEOS.Checked))
            {
                String[] result = (String[])(e.UserState);
                usbstsprogressbar.Value = e.ProgressPercentage;
                if (result != null)
                {
                    TestPutErrMsg(USBStatOut, result[0]);
                }
            }
            else if (USBPrintStatus.Checked)
            {
                // The runtime type name decides between an error message and a statistics entry.
                Type thisType = e.UserState.GetType();

                if ( thisType.Name == "String[]")
                {
                    String[] result = (String[])(e.UserState);
                    if (result != null)
                    {
                        TestPutErrMsg(USBStatOut, result[0]);
                    }
                }
                else if (thisType.Name == "CSHARP_XDS560_CLIENT_STATS[]")
                {
                    CSHARP_XDS560_CLIENT_STATS[] result = (CSHARP_XDS560_CLIENT_STATS[])(e.UserState);
                    XDS560_CLIENT_STATS xdsinfo = result[0].StatusStructure;
                    // result[0].Server indexes this two-entry table of server names.
                    String[] servernames = { "dtc_io", "dtc_conf" };

                    usbstsprogressbar.Value = e.ProgressPercentage;

                    // The same zero-size and zero-version test that DoWork applies before
                    // reporting.
                    if ((xdsinfo.StructSz != 0) && (xdsinfo.Version != 0))
                    {
                        TestPutMsg(USBStatOut, "SERVER: "+servernames[result[0].Server]+"\tCLIENT: "+result[0].Client.ToString()+"\n");
                        TestPutMsg(USBStatOut, "m_h2t_pktcount    \t\t  :" + xdsinfo.m_h2t_pktcount + "\n");
                        TestPutMsg(USBStatOut, "m_h2t_totalbytes  \t\t  :" + xdsinfo.m_h2t_totalbytes + "\n");
                        TestPutMsg(USBStatOut, "m_h2t_largestpkt  \t\t  :" + xdsinfo.m_h2t_largestpkt + "\n");
                        TestPutMsg(USBStatOut, "m_t2h_pktcount    \t\t  :" + xdsinfo.m_t2h_pktcount + "\n");
                        TestPutMsg(USBStatOut, "m_t2h_totalbytes  \t\t  :" + xdsinfo.m_t2h_totalbytes + "\n");
                        TestPutMsg(USBStatOut, "m_t2h_largestpkt  \t\t  :" + xdsinfo.m_t2h_largestpkt + "\n");
                        // Version 1 adds a single queue error count; version 2 adds overload
                        // counts and memory figures instead.
                        if (xdsinfo.Version == 1)
                        {
                            TestPutMsg(USBStatOut, "m_err_maxmsgqueue: \t  :" + xdsinfo.m_err_maxmsgqueue + "\n\n");
                        }
                        else if (xdsinfo.Version == 2)
                        {
                            /* Additional XDS560_CLIENT_STATS v2 information */
                            TestPutMsg(USBStatOut, "m_h2t_overload_msgcount \t  :" + xdsinfo.m_h2t_overload_msgcount + "\n");
                            TestPutMsg(USBStatOut, "m_t2h_overload_msgcount \t  :" + xdsinfo.m_t2h_overload_msgcount + "\n");
                            TestPutMsg(USBStatOut, "m_t2h_memallocated \t  :" + xdsinfo.m_t2h_memoryallocated + "\n");
                            TestPutMsg(USBStatOut, "m_h2t_memallocated \t  :" + xdsinfo.m_h2t_memoryallocated + "\n");
                            TestPutMsg(USBStatOut, "m_t2h_pendingpkts  \t  :" + xdsinfo.m_t2h_packetspending + "\n");
                            TestPutMsg(USBStatOut, "m_h2t_pendingpkts \t  :" + xdsinfo.m_h2t_packetspending + "\n");
                            TestPutMsg(USBStatOut, "m_t2h_maxmemallocated \t  :" + xdsinfo.m_t2h_maxmemallocated + "\n");
                            TestPutMsg(USBStatOut, "m_h2t_maxmemallocated \t  :" + xdsinfo.m_h2t_maxmemallocated + "\n\n");
                        }
                    }
                }
            }
        }

        private void wrkusbstatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error and is printed instead of the
            // success messages.
            if (e.Error != null)
            {
                TestPutErrMsg(USBStatOut, e.Error.Message + "\n");
            }
            else if (!e.Cancelled)
            {
                if (USBTestLB.Checked)
                {
                    TestPutMsg(USBStatOut, "MSG: USB LOOPBACK TEST PASSED\n");
                }
                if (USBPrintStatus.Checked)
                {
                    TestPutMsg(USBStatOut, "MSG: USB PRINT STATISTICS COMPLETED\n");
                }
                if (USBStatusEEOS.Checked)
                {
                    TestPutMsg(USBStatOut, "MSG: EEOS ON USB SUCCESSFULLY COMPLETED\n");
                }
            }
            // The device is closed on every completion path, including errors and cancellation,
            // and hUsb is reset to zero afterwards.
            if (hUsb != IntPtr.Zero)
            {
                DTC_IO_Close(hUsb);
                hUsb = IntPtr.Zero;
            }
            USBStatOut.AppendText("@END-"+USBStatTestCount+"\n");
            // Controls disabled in USBStatusStart_Click are enabled again; Stop stays disabled
            // until the next run starts.
            USBTestLB.Enabled = true;
            USBStatusLCValue.Enabled = true;
            USBPrintStatus.Enabled = true;
            USBStatusEEOS.Enabled = true;
            USBStatEmuPortNumberLabel.Enabled = true;
            USBStatEmuPortNo.Enabled = true;
            USBStatusStart.Enabled = true;
            USBStatusStop.Enabled = false;
        }

        private void USBStatusStop_Click(object sender, EventArgs e)
        {
            // The cancel message is written only for the loopback test.
            if (USBTestLB.Checked)
            {
                TestPutMsg(USBStatOut, "MSG: USB LOOPBACK TEST CANCELLED\n");
            }
            wrkusbstatus.StopImmediately();

        }

        private void USBPrintStatus_CheckedChanged(object sender, EventArgs e)
        {
            // Changing this option makes Start available again.
            USBStatusStart.Enabled = true;
            USBStatusStop.Enabled = false;
        }

        private void USBStatusEEOS_CheckedChanged(object sender, EventArgs e)
        {
            USBStatusStart.Enabled = true;
            USBStatusStop.Enabled = false;
        }

        private void USBStatusLCValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each typed key has to be a digit; Backspace is let through so the user can delete.
            if (!(Regex.IsMatch(e.KeyChar.ToString(), @"\d+")))
            {
                e.Handled = true;
            }
            if (e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
            }
        }

        private void USBStatusLCValue_TextChanged(object sender, EventArgs e)
        {
            // An empty box is left alone so the user can clear it before typing.
            if (USBStatusLCValue.Text != "")
            {
                try
                {
                    int count = Convert.ToInt32(USBStatusLCValue.Text);
                    // The count is clamped to 1..1000: 1500 becomes 1000 and 0 becomes 1. Setting
                    // Text raises this handler again, which then finds the value already in range.
                    count = (count > 1000) ? 1000 : count;
                    count = (count <= 0) ? 1 : count;
                    USBStatusLCValue.Text = count.ToString();
                }
                catch (Exception thisException)
                {
                    if (thisException is FormatException)
                    {
                        // Non-numeric text becomes 0, and the handler run raised by that
                        // assignment turns it into 1.
                        USBStatusLCValue.Text = "0";
                    }
                    else if (thisException is OverflowException)
                    {
                        // A number too large for an int becomes 1000.
                        USBStatusLCValue.Text = "1000";
                    }
                }
            }
        }
        
        private void Start_Click(object sender, EventArgs e)
        {
            uint retval = STAT_FAIL;
            string ServerPath = ServerPCPath.Text;
            int NumConnected = 0;
            // The application file is found by plain concatenation of the folder text and
            // ServerAppName, with no separator added.
            string serverapp_path = ServerPCPath.Text + ServerAppName;
            USBOutput.AppendText("\n");
            // TestCount numbers each run so that its BEGIN and END markers pair up in the log.
            TestCount++;
            USBOutput.AppendText("@BEGIN-" + TestCount + "\n");
            // After validation the first matching option wins: editing the options file excludes
            // connecting, and connecting covers both find and kill.
            if((ServerPCPath.Text == "") || (File.Exists(serverapp_path) == false))
            {
                MessageBox.Show("\t!!!  ERROR  !!!\nPlease enter a valid Server Application Path\n", "Sd560v2Config");
            }
            else if((FindConnected.Checked == false) && (killServer.Checked == false) &&(EditOpts.Checked == false))
            {
                MessageBox.Show("MSG: Please check an option to perform\n", "Sd560v2Config");
            }
            else if (EditOpts.Checked)
            {
                //Edit Options                        
                string Optspath = FormCurrentDirectory + "\\sd560v2opts.cfg";
                if (File.Exists(Optspath))
                {
                    // The configured editor opens the options file from the form's start folder,
                    // and the current directory is then set back to that folder.
                    Process.Start(ConfigFileEditor.Text, "\"" + Optspath + "\"");
                    Directory.SetCurrentDirectory(FormCurrentDirectory);
                }
                else
                {
                    TestPutErrMsg(USBOutput, "ERR: SD560v2OPTS.CFG file not found in the Server Path\n");
                }
            }
            else
            {
                //Connect to server
                retval = InitPipe(ServerPath);
                // Only STAT_FAIL counts as an init failure here; STAT_SERVER_NOT_RUNNING is
                // checked by the kill step below.
                if (retval == STAT_FAIL)
                {
                    TestPutErrMsg(USBOutput, "ERR: PIPE INITIALIZATION FAILURE\n");
                }
                else
                {
                    //Find Connected Emulators
                    if (FindConnected.Checked)
                    {
                        retval = PipeSendRecvData(out NumConnected);
                        if ((retval == STAT_PASS) && (NumConnected > 0))
                        {
                            TestPutMsg(USBOutput, "MSG: NUMBER OF EMULATORS CONNECTED : " + NumConnected + "\n\n");
                            TestPutMsg(USBOutput, "PRODUCT\t\tSERIAL NUMBER\t\tADDRESS\n");
                            TestPutMsg(USBOutput, "---------------------------------------------------------------------------------------------------------------------\n");
                            // Serial numbers are read for indexes 0 to NumConnected - 1. The first
                            // failed read ends the listing and leaves retval at STAT_FAIL, which
                            // also stops the kill step.
                            for (int i = 0; i < NumConnected; i++)
                            {
                                string SrlNumber;
                                
                                retval = PipeGetSerialNumber(i, out SrlNumber);
                                if (retval != STAT_PASS)
                                {
                                    break;
                                }

                                SrlNumber = SrlNumber.Trim('\0');
                                // The product code is the text from '(' on with the parentheses
                                // trimmed, so a serial ending in (PRO) gives PRO; a serial with no
                                // '(' falls to the last branch.
                                int P_Idx = SrlNumber.IndexOf('(');
                                string product = String.Empty;
                                if (P_Idx != -1)
                                {
                                    product = SrlNumber.Substring(P_Idx).Trim('(', ')');
                                }

                                if (product == "TVLR")
                                {
                                    TestPutMsg(USBOutput, "XDS560V2 TRAVELER\t");
                                }
                                else if(product == "PRO")
                                {
                                    TestPutMsg(USBOutput, "XDS560V2 PRO\t\t");
                                }
                                else
                                {
                                    TestPutMsg(USBOutput, "XDS560V2 STM\t\t");
                                }
                                // The first 17 characters are printed as the serial. Characters 11
                                // to 16 are then parsed as hex and printed in decimal followed by
                                // 00, so 00001A prints as 2600.
                                TestPutMsg(USBOutput, SrlNumber.Substring(0, 17) + "\t");
                                TestPutMsg(USBOutput, int.Parse(SrlNumber.Substring(11, 6), NumberStyles.AllowHexSpecifier) + "00\n");
                                
                            }
                        }
                        else if ((retval == STAT_PASS) && (NumConnected == 0))
                        { 
                            TestPutMsg(USBOutput, "MSG: NO EMULATORS CONNECTED\n");
                        }
                    }
                    // The kill request goes out only over a connection InitPipe opened, and only
                    // if no earlier step returned STAT_FAIL.
                    if (killServer.Checked && (retval != STAT_SERVER_NOT_RUNNING) && (retval != STAT_FAIL))
                    {
                        retval = PipeKillServer();
                    }
                }
            }

            // The pipe is closed after every run, whichever branch ran; InitPipe opens new handles
            // on the next run.
            if (ghDataPipe != null)
            {

                ghDataPipe.Close();
            }
            if (ghPipe != null)
            {
                ghPipe.Close();
            }
            USBOutput.AppendText("@END-" + TestCount + "\n");
       }


        private void FindConnected_CheckedChanged(object sender, EventArgs e)
        {
            Start.Enabled = true;        
        }

        private void killServer_CheckedChanged(object sender, EventArgs e)
        {
            // The port controls name the pipe and the process only for the kill option, so they
            // are enabled only while it is ticked.
            if (killServer.Checked)
             {
                Start.Enabled = true;
                EmuPortNo.Enabled = true;
                EmuPortnum.Enabled = true;
            }
            else
            {
                EmuPortNo.Enabled = false;
                EmuPortnum.Enabled = false;
            }
        }

        private void EditOpts_CheckedChanged(object sender, EventArgs e)
        {
            Start.Enabled = true;
        }

        private void browse_Click(object sender, EventArgs e)
        {
            // Only a confirmed choice replaces the server folder.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                ServerPCPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void OutputClear_Click(object sender, EventArgs e)
        {
            USBOutput.Text = "";
            USBOutput.AppendText("RenlaRix Configuration Utility\n\n");
            USBOutput.AppendText("Supports: \n" + "XDS560V2 USB\n");
        }

        private void ConfigFileEditorBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select one or more files";
            openFileDialog.ShowReadOnly = true;
            openFileDialog.Multiselect = false;
            // The chosen program is later used to open both the options file and the readme.
            openFileDialog.Filter = "Driver files (*.exe)|*.exe|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                ConfigFileEditor.Text = openFileDialog.FileName;
            }
        }

        private void documentationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The readme is looked up beside the running executable and opened with the configured
            // editor program.
            string readme = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "README.md");
            Process.Start(ConfigFileEditor.Text, "\"" + readme + "\"");
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Application.ProductName + " version " + Application.ProductVersion, "About Sd560v2Config");
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // By range: Mono's SelectAll selects nothing when the text ends with a newline.
            RichTextBox box = (RichTextBox)contextMenuStrip1.SourceControl;
            box.Select(0, box.TextLength);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((RichTextBox)contextMenuStrip1.SourceControl).Copy();
        }

        /// <summary>
        /// Pairs one statistics reply with the server and client indexes it came from, so
        /// ProgressChanged can label the printout.
        /// </summary>
        public struct CSHARP_XDS560_CLIENT_STATS
        {
            public XDS560_CLIENT_STATS StatusStructure;
            public int Server;
            public int Client;
        }
    }
}
