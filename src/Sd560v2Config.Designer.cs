using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sd560v2Config
{
    partial class Sd560v2Config
    {
        private AbortableBackgroundWorker wrkusbstatus;
        private AbortableBackgroundWorker wrkdtcconf;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.wrkethtest = new BackgroundWorker();
            this.wrkdbgjtag = new BackgroundWorker();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.menuStrip1 = new MenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.documentationToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.aboutToolStripMenuItem1 = new ToolStripMenuItem();
            this.statusBar1 = new StatusBar();
            this.statusBarPanel1 = new StatusBarPanel();
            this.dbgjtag = new TabPage();
            this.DJStopButton = new Button();
            this.DJAddressCombobox = new ComboBox();
            this.DJStartButton = new Button();
            this.DJAddressLabel = new Label();
            this.DJAdapterComboBox = new ComboBox();
            this.DJAdapterLabel = new Label();
            this.DJOutputGroupBox = new GroupBox();
            this.DJCLrButton = new Button();
            this.DJOutputEditBox = new RichTextBox();
            this.dtcconf = new TabPage();
            this.DCStopButton = new Button();
            this.DCAddressComboBox = new ComboBox();
            this.DCArgumentsBrowse = new Button();
            this.DCStartButton = new Button();
            this.DCArgumentsTextBox = new TextBox();
            this.DCArgumentsLabel = new Label();
            this.DCAddressLabel = new Label();
            this.DCAdapterCombobox = new ComboBox();
            this.DCAdapterLabel = new Label();
            this.DCCommandCombobox = new ComboBox();
            this.DCCommandLabel = new Label();
            this.DCOutputGroupBox = new GroupBox();
            this.DCClrOptButton = new Button();
            this.DCOutputEditBox = new RichTextBox();
            this.Configuration = new TabPage();
            this.EthARPFileName = new TextBox();
            this.EthARPFilePath = new TextBox();
            this.EthBatchFileName = new TextBox();
            this.ConfigFileEditor = new TextBox();
            this.label4 = new Label();
            this.EthARPFilePathBrowse = new Button();
            this.EthBatchFileBrowse = new Button();
            this.ConfigFileEditorBrowse = new Button();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.EthernetAdvanced = new TabPage();
            this.subnet3 = new TextBox();
            this.subnet2 = new TextBox();
            this.subnet1 = new TextBox();
            this.subnet4 = new TextBox();
            this.ip3 = new TextBox();
            this.ip2 = new TextBox();
            this.ip1 = new TextBox();
            this.ip4 = new TextBox();
            this.endmac3 = new TextBox();
            this.endmac2 = new TextBox();
            this.endmac1 = new TextBox();
            this.endmac4 = new TextBox();
            this.endmac5 = new TextBox();
            this.endmac6 = new TextBox();
            this.startmac3 = new TextBox();
            this.startmac4 = new TextBox();
            this.startmac5 = new TextBox();
            this.startmac6 = new TextBox();
            this.startmac2 = new TextBox();
            this.startmac1 = new TextBox();
            this.Label_SubnetMask = new Label();
            this.Label_IPAddress = new Label();
            this.Cancel = new Button();
            this.Find = new Button();
            this.MacAddEnd = new Label();
            this.MacAddStart = new Label();
            this.EthOutputGrpBox = new GroupBox();
            this.EthClearList = new Button();
            this.EthStatuslabel = new Label();
            this.progressBar1 = new ProgressBar();
            this.EthIPMACListBox = new ListView();
            this.MacAddress = new ColumnHeader();
            this.Display_IPAddress = new ColumnHeader();
            this.IPAddress_hex = new ColumnHeader();
            this.USBStatus = new TabPage();
            this.USBStatusLCValue = new TextBox();
            this.USBStatusEEOS = new RadioButton();
            this.USBStatEmuPortNo = new ComboBox();
            this.USBStatEmuPortNumberLabel = new Label();
            this.USBStatusStop = new Button();
            this.USBStatusLC = new Label();
            this.USBStatusStart = new Button();
            this.groupBox1 = new GroupBox();
            this.usbstsprogressbar = new ProgressBar();
            this.USBStatusClrOutput = new Button();
            this.USBStatOut = new RichTextBox();
            this.USBPrintStatus = new RadioButton();
            this.USBTestLB = new RadioButton();
            this.USB = new TabPage();
            this.EditOpts = new RadioButton();
            this.EmuPortnum = new ComboBox();
            this.EmuPortNo = new Label();
            this.browse = new Button();
            this.ServerPCPath = new TextBox();
            this.OUTPUT = new GroupBox();
            this.OutputClear = new Button();
            this.USBOutput = new RichTextBox();
            this.killServer = new RadioButton();
            this.FindConnected = new RadioButton();
            this.Start = new Button();
            this.SvrAppPath = new Label();
            this.Sd560v2USB = new TabControl();
            this.DJFrequencyTest = new CheckBox();
            this.DJIntegrity = new CheckBox();
            this.DJPathLength = new CheckBox();
            this.DJReset = new CheckBox();
            this.Ethernet = new TabPage();
            this.EthernetCancel = new Button();
            this.EthernetFind = new Button();
            this.groupBox3 = new GroupBox();
            this.EthernetClearList = new Button();
            this.EthernetStatuslabel = new Label();
            this.EthernetProgressBar = new ProgressBar();
            this.EthernetListView = new ListView();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.progressBar2 = new ProgressBar();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.DJHighFreqLabel = new Label();
            this.DJLowFreqLabel = new Label();
            this.DJBoardFileBrowseButton = new Button();
            this.DJBoardFile = new TextBox();
            this.DJBoardFileCheckbox = new CheckBox();
            this.DJHighFrequency = new NumericUpDown();
            this.DJLowFrequency = new NumericUpDown();
            this.DJCommandtextbox = new TextBox();
            this.DJCommandCheckBox = new CheckBox();
            this.wrkusbstatus = new AbortableBackgroundWorker();
            this.wrkdtcconf = new AbortableBackgroundWorker();
            ((ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((ISupportInitialize)(this.DJLowFrequency)).BeginInit();
            ((ISupportInitialize)(this.DJHighFrequency)).BeginInit();
            this.SuspendLayout();
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.selectAllToolStripMenuItem, this.toolStripSeparator1, this.copyToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "&Copy";
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItem1 });
            this.menuStrip1.Name = "menuStrip1";
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                this.documentationToolStripMenuItem, this.toolStripSeparator2, this.aboutToolStripMenuItem1 });
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "&Help";
            this.documentationToolStripMenuItem.Name = "documentationToolStripMenuItem";
            this.documentationToolStripMenuItem.Text = "&Documentation";
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Text = "&About";
            //
            // statusBar1
            //
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new StatusBarPanel[] { this.statusBarPanel1 });
            this.statusBar1.ShowPanels = true;
            this.statusBarPanel1.AutoSize = StatusBarPanelAutoSize.Spring;
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.Text = "Ready";
            //
            // timer1, folderBrowserDialog1 and the background workers
            //
            this.timer1.Interval = 100;
            this.wrkethtest.WorkerReportsProgress = true;
            this.wrkethtest.WorkerSupportsCancellation = true;
            this.wrkdbgjtag.WorkerReportsProgress = true;
            this.wrkdbgjtag.WorkerSupportsCancellation = true;
            this.wrkusbstatus.WorkerReportsProgress = true;
            this.wrkusbstatus.WorkerSupportsCancellation = true;
            this.wrkdtcconf.WorkerReportsProgress = true;
            this.wrkdtcconf.WorkerSupportsCancellation = true;
            //
            // Sd560v2USB
            //
            this.Sd560v2USB.Controls.AddRange(new Control[] {
                this.USB, this.USBStatus, this.Ethernet, this.EthernetAdvanced, this.dtcconf,
                this.dbgjtag, this.Configuration
            });
            this.Sd560v2USB.Dock = DockStyle.Fill;
            this.Sd560v2USB.Name = "Sd560v2USB";
            //
            // USB
            //
            this.USB.Controls.AddRange(new Control[] {
                this.SvrAppPath, this.ServerPCPath, this.browse, this.FindConnected,
                this.killServer, this.EditOpts, this.EmuPortNo, this.EmuPortnum, this.Start,
                this.OUTPUT
            });
            this.USB.Name = "USB";
            this.USB.Text = "USB";
            this.SvrAppPath.Location = new Point(12, 15);
            this.SvrAppPath.Name = "SvrAppPath";
            this.SvrAppPath.Size = new Size(130, 20);
            this.SvrAppPath.Text = "Server application path";
            this.ServerPCPath.Location = new Point(150, 12);
            this.ServerPCPath.Name = "ServerPCPath";
            this.ServerPCPath.Size = new Size(480, 20);
            this.browse.Location = new Point(653, 10);
            this.browse.Name = "browse";
            this.browse.Text = "Browse...";
            this.FindConnected.Location = new Point(12, 45);
            this.FindConnected.Name = "FindConnected";
            this.FindConnected.Size = new Size(200, 24);
            this.FindConnected.Text = "Find connected emulators";
            this.killServer.Location = new Point(12, 70);
            this.killServer.Name = "killServer";
            this.killServer.Size = new Size(200, 24);
            this.killServer.Text = "Kill server";
            this.EditOpts.Location = new Point(12, 95);
            this.EditOpts.Name = "EditOpts";
            this.EditOpts.Size = new Size(200, 24);
            this.EditOpts.Text = "Edit options";
            this.EmuPortNo.Location = new Point(230, 75);
            this.EmuPortNo.Name = "EmuPortNo";
            this.EmuPortNo.Size = new Size(120, 20);
            this.EmuPortNo.Text = "Emulator port number";
            this.EmuPortNo.Enabled = false;
            this.EmuPortnum.Location = new Point(355, 72);
            this.EmuPortnum.Name = "EmuPortnum";
            this.EmuPortnum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.EmuPortnum.Enabled = false;
            this.EmuPortnum.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15" });
            this.EmuPortnum.SelectedIndex = 0;
            this.Start.Location = new Point(653, 95);
            this.Start.Name = "Start";
            this.Start.Text = "Start";
            this.OUTPUT.Controls.AddRange(new Control[] {
                this.USBOutput, this.OutputClear
            });
            this.OUTPUT.Location = new Point(12, 130);
            this.OUTPUT.Name = "OUTPUT";
            this.OUTPUT.Size = new Size(716, 380);
            this.OUTPUT.Text = "Output";
            this.USBOutput.Location = new Point(6, 19);
            this.USBOutput.Name = "USBOutput";
            this.USBOutput.Size = new Size(704, 323);
            this.USBOutput.ContextMenuStrip = this.contextMenuStrip1;
            this.USBOutput.ReadOnly = true;
            this.OutputClear.Location = new Point(635, 347);
            this.OutputClear.Name = "OutputClear";
            this.OutputClear.Text = "Clear";
            //
            // USBStatus
            //
            this.USBStatus.Controls.AddRange(new Control[] {
                this.USBTestLB, this.USBPrintStatus, this.USBStatusEEOS, this.USBStatusLC,
                this.USBStatusLCValue, this.USBStatEmuPortNumberLabel, this.USBStatEmuPortNo,
                this.USBStatusStart, this.USBStatusStop, this.groupBox1
            });
            this.USBStatus.Name = "USBStatus";
            this.USBStatus.Text = "USB Status";
            this.USBTestLB.Location = new Point(12, 12);
            this.USBTestLB.Name = "USBTestLB";
            this.USBTestLB.Size = new Size(220, 24);
            this.USBTestLB.Text = "USB loopback test";
            this.USBTestLB.Checked = true;
            this.USBPrintStatus.Location = new Point(12, 37);
            this.USBPrintStatus.Name = "USBPrintStatus";
            this.USBPrintStatus.Size = new Size(220, 24);
            this.USBPrintStatus.Text = "Print statistics of other clients";
            this.USBStatusEEOS.Location = new Point(12, 62);
            this.USBStatusEEOS.Name = "USBStatusEEOS";
            this.USBStatusEEOS.Size = new Size(220, 24);
            this.USBStatusEEOS.Text = "Force EEOS";
            this.USBStatusLC.Location = new Point(250, 17);
            this.USBStatusLC.Name = "USBStatusLC";
            this.USBStatusLC.Size = new Size(70, 20);
            this.USBStatusLC.Text = "Loop count";
            this.USBStatusLCValue.Location = new Point(325, 14);
            this.USBStatusLCValue.Name = "USBStatusLCValue";
            this.USBStatusLCValue.Size = new Size(60, 20);
            this.USBStatusLCValue.Text = "1";
            this.USBStatEmuPortNumberLabel.Location = new Point(250, 42);
            this.USBStatEmuPortNumberLabel.Name = "USBStatEmuPortNumberLabel";
            this.USBStatEmuPortNumberLabel.Size = new Size(120, 20);
            this.USBStatEmuPortNumberLabel.Text = "Emulator port number";
            this.USBStatEmuPortNo.Location = new Point(375, 39);
            this.USBStatEmuPortNo.Name = "USBStatEmuPortNo";
            this.USBStatEmuPortNo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.USBStatEmuPortNo.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15" });
            this.USBStatEmuPortNo.SelectedIndex = 0;
            this.USBStatusStart.Location = new Point(570, 12);
            this.USBStatusStart.Name = "USBStatusStart";
            this.USBStatusStart.Text = "Start";
            this.USBStatusStop.Location = new Point(653, 12);
            this.USBStatusStop.Name = "USBStatusStop";
            this.USBStatusStop.Text = "Stop";
            this.USBStatusStop.Enabled = false;
            this.groupBox1.Controls.AddRange(new Control[] {
                this.USBStatOut, this.usbstsprogressbar, this.USBStatusClrOutput
            });
            this.groupBox1.Location = new Point(12, 95);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(716, 415);
            this.groupBox1.Text = "Output";
            this.USBStatOut.Location = new Point(6, 19);
            this.USBStatOut.Name = "USBStatOut";
            this.USBStatOut.Size = new Size(704, 358);
            this.USBStatOut.ContextMenuStrip = this.contextMenuStrip1;
            this.USBStatOut.ReadOnly = true;
            this.USBStatusClrOutput.Location = new Point(635, 382);
            this.USBStatusClrOutput.Name = "USBStatusClrOutput";
            this.USBStatusClrOutput.Text = "Clear";
            this.usbstsprogressbar.Location = new Point(6, 382);
            this.usbstsprogressbar.Name = "usbstsprogressbar";
            this.usbstsprogressbar.Size = new Size(540, 23);
            //
            // Ethernet
            //
            this.Ethernet.Controls.AddRange(new Control[] {
                this.EthernetFind, this.EthernetCancel, this.groupBox3
            });
            this.Ethernet.Name = "Ethernet";
            this.Ethernet.Text = "Ethernet";
            this.EthernetFind.Location = new Point(12, 12);
            this.EthernetFind.Name = "EthernetFind";
            this.EthernetFind.Text = "Find";
            this.EthernetCancel.Location = new Point(95, 12);
            this.EthernetCancel.Name = "EthernetCancel";
            this.EthernetCancel.Text = "Cancel";
            this.groupBox3.Controls.AddRange(new Control[] {
                this.EthernetListView, this.EthernetProgressBar, this.EthernetStatuslabel,
                this.EthernetClearList
            });
            this.groupBox3.Location = new Point(12, 45);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(716, 465);
            this.groupBox3.Text = "Emulators found";
            this.EthernetListView.Location = new Point(6, 19);
            this.EthernetListView.Name = "EthernetListView";
            this.EthernetListView.Size = new Size(704, 400);
            this.EthernetListView.FullRowSelect = true;
            this.EthernetListView.GridLines = true;
            this.EthernetListView.View = View.Details;
            this.EthernetListView.Columns.AddRange(new ColumnHeader[] { this.columnHeader4, this.columnHeader5, this.columnHeader6 });
            this.columnHeader4.Text = "MAC Address";
            this.columnHeader4.Width = 200;
            this.columnHeader5.Text = "IP Address";
            this.columnHeader5.Width = 200;
            this.columnHeader6.Text = "IP Address (hex)";
            this.columnHeader6.Width = 200;
            this.EthernetProgressBar.Location = new Point(6, 432);
            this.EthernetProgressBar.Name = "EthernetProgressBar";
            this.EthernetProgressBar.Size = new Size(300, 23);
            this.EthernetStatuslabel.Location = new Point(315, 436);
            this.EthernetStatuslabel.Name = "EthernetStatuslabel";
            this.EthernetStatuslabel.Size = new Size(300, 20);
            this.EthernetStatuslabel.Text = "";
            this.EthernetClearList.Location = new Point(635, 432);
            this.EthernetClearList.Name = "EthernetClearList";
            this.EthernetClearList.Text = "Clear";
            //
            // EthernetAdvanced
            //
            this.EthernetAdvanced.Controls.AddRange(new Control[] {
                this.Label_IPAddress, this.ip1, this.ip2, this.ip3, this.ip4, this.Label_SubnetMask,
                this.subnet1, this.subnet2, this.subnet3, this.subnet4, this.MacAddStart,
                this.startmac1, this.startmac2, this.startmac3, this.startmac4, this.startmac5,
                this.startmac6, this.MacAddEnd, this.endmac1, this.endmac2, this.endmac3,
                this.endmac4, this.endmac5, this.endmac6, this.Find, this.Cancel,
                this.EthOutputGrpBox
            });
            this.EthernetAdvanced.Name = "EthernetAdvanced";
            this.EthernetAdvanced.Text = "Ethernet Advanced";
            this.Label_IPAddress.Location = new Point(12, 15);
            this.Label_IPAddress.Name = "Label_IPAddress";
            this.Label_IPAddress.Size = new Size(110, 20);
            this.Label_IPAddress.Text = "IP address";
            this.ip1.Location = new Point(130, 12);
            this.ip1.Name = "ip1";
            this.ip1.Size = new Size(40, 20);
            this.ip1.Text = "127";
            this.ip1.MaxLength = 3;
            this.ip2.Location = new Point(175, 12);
            this.ip2.Name = "ip2";
            this.ip2.Size = new Size(40, 20);
            this.ip2.Text = "0";
            this.ip2.MaxLength = 3;
            this.ip3.Location = new Point(220, 12);
            this.ip3.Name = "ip3";
            this.ip3.Size = new Size(40, 20);
            this.ip3.Text = "0";
            this.ip3.MaxLength = 3;
            this.ip4.Location = new Point(265, 12);
            this.ip4.Name = "ip4";
            this.ip4.Size = new Size(40, 20);
            this.ip4.Text = "0";
            this.ip4.MaxLength = 3;
            this.Label_SubnetMask.Location = new Point(12, 41);
            this.Label_SubnetMask.Name = "Label_SubnetMask";
            this.Label_SubnetMask.Size = new Size(110, 20);
            this.Label_SubnetMask.Text = "Subnet mask";
            this.subnet1.Location = new Point(130, 38);
            this.subnet1.Name = "subnet1";
            this.subnet1.Size = new Size(40, 20);
            this.subnet1.Text = "255";
            this.subnet1.MaxLength = 3;
            this.subnet2.Location = new Point(175, 38);
            this.subnet2.Name = "subnet2";
            this.subnet2.Size = new Size(40, 20);
            this.subnet2.Text = "255";
            this.subnet2.MaxLength = 3;
            this.subnet3.Location = new Point(220, 38);
            this.subnet3.Name = "subnet3";
            this.subnet3.Size = new Size(40, 20);
            this.subnet3.Text = "255";
            this.subnet3.MaxLength = 3;
            this.subnet4.Location = new Point(265, 38);
            this.subnet4.Name = "subnet4";
            this.subnet4.Size = new Size(40, 20);
            this.subnet4.Text = "248";
            this.subnet4.MaxLength = 3;
            this.MacAddStart.Location = new Point(330, 15);
            this.MacAddStart.Name = "MacAddStart";
            this.MacAddStart.Size = new Size(110, 20);
            this.MacAddStart.Text = "Start MAC address";
            this.startmac1.Location = new Point(445, 12);
            this.startmac1.Name = "startmac1";
            this.startmac1.Size = new Size(30, 20);
            this.startmac1.Text = "00";
            this.startmac1.MaxLength = 2;
            this.startmac2.Location = new Point(480, 12);
            this.startmac2.Name = "startmac2";
            this.startmac2.Size = new Size(30, 20);
            this.startmac2.Text = "00";
            this.startmac2.MaxLength = 2;
            this.startmac3.Location = new Point(515, 12);
            this.startmac3.Name = "startmac3";
            this.startmac3.Size = new Size(30, 20);
            this.startmac3.Text = "00";
            this.startmac3.MaxLength = 2;
            this.startmac4.Location = new Point(550, 12);
            this.startmac4.Name = "startmac4";
            this.startmac4.Size = new Size(30, 20);
            this.startmac4.Text = "00";
            this.startmac4.MaxLength = 2;
            this.startmac5.Location = new Point(585, 12);
            this.startmac5.Name = "startmac5";
            this.startmac5.Size = new Size(30, 20);
            this.startmac5.Text = "00";
            this.startmac5.MaxLength = 2;
            this.startmac6.Location = new Point(620, 12);
            this.startmac6.Name = "startmac6";
            this.startmac6.Size = new Size(30, 20);
            this.startmac6.Text = "00";
            this.startmac6.MaxLength = 2;
            this.MacAddEnd.Location = new Point(330, 41);
            this.MacAddEnd.Name = "MacAddEnd";
            this.MacAddEnd.Size = new Size(110, 20);
            this.MacAddEnd.Text = "End MAC address";
            this.endmac1.Location = new Point(445, 38);
            this.endmac1.Name = "endmac1";
            this.endmac1.Size = new Size(30, 20);
            this.endmac1.Text = "ff";
            this.endmac1.MaxLength = 2;
            this.endmac2.Location = new Point(480, 38);
            this.endmac2.Name = "endmac2";
            this.endmac2.Size = new Size(30, 20);
            this.endmac2.Text = "ff";
            this.endmac2.MaxLength = 2;
            this.endmac3.Location = new Point(515, 38);
            this.endmac3.Name = "endmac3";
            this.endmac3.Size = new Size(30, 20);
            this.endmac3.Text = "ff";
            this.endmac3.MaxLength = 2;
            this.endmac4.Location = new Point(550, 38);
            this.endmac4.Name = "endmac4";
            this.endmac4.Size = new Size(30, 20);
            this.endmac4.Text = "ff";
            this.endmac4.MaxLength = 2;
            this.endmac5.Location = new Point(585, 38);
            this.endmac5.Name = "endmac5";
            this.endmac5.Size = new Size(30, 20);
            this.endmac5.Text = "ff";
            this.endmac5.MaxLength = 2;
            this.endmac6.Location = new Point(620, 38);
            this.endmac6.Name = "endmac6";
            this.endmac6.Size = new Size(30, 20);
            this.endmac6.Text = "ff";
            this.endmac6.MaxLength = 2;
            this.Find.Location = new Point(12, 68);
            this.Find.Name = "Find";
            this.Find.Text = "Find";
            this.Cancel.Location = new Point(95, 68);
            this.Cancel.Name = "Cancel";
            this.Cancel.Text = "Cancel";
            this.EthOutputGrpBox.Controls.AddRange(new Control[] {
                this.EthIPMACListBox, this.progressBar1, this.EthStatuslabel, this.EthClearList
            });
            this.EthOutputGrpBox.Location = new Point(12, 100);
            this.EthOutputGrpBox.Name = "EthOutputGrpBox";
            this.EthOutputGrpBox.Size = new Size(716, 410);
            this.EthOutputGrpBox.Text = "Emulators found";
            this.EthIPMACListBox.Location = new Point(6, 19);
            this.EthIPMACListBox.Name = "EthIPMACListBox";
            this.EthIPMACListBox.Size = new Size(704, 345);
            this.EthIPMACListBox.FullRowSelect = true;
            this.EthIPMACListBox.GridLines = true;
            this.EthIPMACListBox.View = View.Details;
            this.EthIPMACListBox.Columns.AddRange(new ColumnHeader[] { this.MacAddress, this.Display_IPAddress, this.IPAddress_hex });
            this.MacAddress.Text = "MAC Address";
            this.MacAddress.Width = 200;
            this.Display_IPAddress.Text = "IP Address";
            this.Display_IPAddress.Width = 200;
            this.IPAddress_hex.Text = "IP Address (hex)";
            this.IPAddress_hex.Width = 200;
            this.progressBar1.Location = new Point(6, 377);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(300, 23);
            this.EthStatuslabel.Location = new Point(315, 381);
            this.EthStatuslabel.Name = "EthStatuslabel";
            this.EthStatuslabel.Size = new Size(300, 20);
            this.EthStatuslabel.Text = "";
            this.EthClearList.Location = new Point(635, 377);
            this.EthClearList.Name = "EthClearList";
            this.EthClearList.Text = "Clear";
            //
            // dtcconf
            //
            this.dtcconf.Controls.AddRange(new Control[] {
                this.DCCommandLabel, this.DCCommandCombobox, this.DCAdapterLabel,
                this.DCAdapterCombobox, this.DCAddressLabel, this.DCAddressComboBox,
                this.DCArgumentsLabel, this.DCArgumentsTextBox, this.DCArgumentsBrowse,
                this.DCStartButton, this.DCStopButton, this.DCOutputGroupBox
            });
            this.dtcconf.Name = "dtcconf";
            this.dtcconf.Text = "DTC Configuration";
            this.DCCommandLabel.Location = new Point(12, 15);
            this.DCCommandLabel.Name = "DCCommandLabel";
            this.DCCommandLabel.Size = new Size(70, 20);
            this.DCCommandLabel.Text = "Command";
            this.DCCommandCombobox.Location = new Point(90, 12);
            this.DCCommandCombobox.Name = "DCCommandCombobox";
            this.DCCommandCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DCCommandCombobox.Items.AddRange(new object[] { "get", "set", "restore", "update", "boot" });
            this.DCCommandCombobox.SelectedIndex = 0;
            this.DCAdapterLabel.Location = new Point(230, 15);
            this.DCAdapterLabel.Name = "DCAdapterLabel";
            this.DCAdapterLabel.Size = new Size(60, 20);
            this.DCAdapterLabel.Text = "Adapter";
            this.DCAdapterCombobox.Location = new Point(295, 12);
            this.DCAdapterCombobox.Name = "DCAdapterCombobox";
            this.DCAdapterCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DCAdapterCombobox.Items.AddRange(new object[] { "sd560v2u", "sd560v2e" });
            this.DCAddressLabel.Location = new Point(440, 15);
            this.DCAddressLabel.Name = "DCAddressLabel";
            this.DCAddressLabel.Size = new Size(60, 20);
            this.DCAddressLabel.Text = "Address";
            this.DCAddressComboBox.Location = new Point(505, 12);
            this.DCAddressComboBox.Name = "DCAddressComboBox";
            this.DCAddressComboBox.Size = new Size(140, 21);
            this.DCArgumentsLabel.Location = new Point(12, 44);
            this.DCArgumentsLabel.Name = "DCArgumentsLabel";
            this.DCArgumentsLabel.Size = new Size(70, 20);
            this.DCArgumentsLabel.Text = "Arguments";
            this.DCArgumentsTextBox.Location = new Point(90, 41);
            this.DCArgumentsTextBox.Name = "DCArgumentsTextBox";
            this.DCArgumentsTextBox.Size = new Size(550, 20);
            this.DCArgumentsBrowse.Location = new Point(653, 39);
            this.DCArgumentsBrowse.Name = "DCArgumentsBrowse";
            this.DCArgumentsBrowse.Text = "Browse...";
            this.DCArgumentsBrowse.Enabled = false;
            this.DCStartButton.Location = new Point(570, 68);
            this.DCStartButton.Name = "DCStartButton";
            this.DCStartButton.Text = "Start";
            this.DCStopButton.Location = new Point(653, 68);
            this.DCStopButton.Name = "DCStopButton";
            this.DCStopButton.Text = "Stop";
            this.DCStopButton.Enabled = false;
            this.DCOutputGroupBox.Controls.AddRange(new Control[] {
                this.DCOutputEditBox, this.DCClrOptButton
            });
            this.DCOutputGroupBox.Location = new Point(12, 100);
            this.DCOutputGroupBox.Name = "DCOutputGroupBox";
            this.DCOutputGroupBox.Size = new Size(716, 410);
            this.DCOutputGroupBox.Text = "Output";
            this.DCOutputEditBox.Location = new Point(6, 19);
            this.DCOutputEditBox.Name = "DCOutputEditBox";
            this.DCOutputEditBox.Size = new Size(704, 353);
            this.DCOutputEditBox.ContextMenuStrip = this.contextMenuStrip1;
            this.DCOutputEditBox.ReadOnly = true;
            this.DCClrOptButton.Location = new Point(635, 377);
            this.DCClrOptButton.Name = "DCClrOptButton";
            this.DCClrOptButton.Text = "Clear";
            //
            // dbgjtag
            //
            this.dbgjtag.Controls.AddRange(new Control[] {
                this.DJAdapterLabel, this.DJAdapterComboBox, this.DJAddressLabel,
                this.DJAddressCombobox, this.DJReset, this.DJPathLength, this.DJIntegrity,
                this.DJFrequencyTest, this.DJLowFreqLabel, this.DJLowFrequency,
                this.DJHighFreqLabel, this.DJHighFrequency, this.DJBoardFileCheckbox,
                this.DJBoardFile, this.DJBoardFileBrowseButton, this.DJCommandCheckBox,
                this.DJCommandtextbox, this.DJStartButton, this.DJStopButton, this.DJOutputGroupBox
            });
            this.dbgjtag.Name = "dbgjtag";
            this.dbgjtag.Text = "dbgjtag";
            this.DJAdapterLabel.Location = new Point(12, 15);
            this.DJAdapterLabel.Name = "DJAdapterLabel";
            this.DJAdapterLabel.Size = new Size(60, 20);
            this.DJAdapterLabel.Text = "Adapter";
            this.DJAdapterComboBox.Location = new Point(80, 12);
            this.DJAdapterComboBox.Name = "DJAdapterComboBox";
            this.DJAdapterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DJAdapterComboBox.Items.AddRange(new object[] { "sd560v2u", "sd560v2e" });
            this.DJAddressLabel.Location = new Point(220, 15);
            this.DJAddressLabel.Name = "DJAddressLabel";
            this.DJAddressLabel.Size = new Size(60, 20);
            this.DJAddressLabel.Text = "Address";
            this.DJAddressCombobox.Location = new Point(285, 12);
            this.DJAddressCombobox.Name = "DJAddressCombobox";
            this.DJAddressCombobox.Size = new Size(140, 21);
            this.DJReset.Location = new Point(12, 40);
            this.DJReset.Name = "DJReset";
            this.DJReset.Size = new Size(100, 24);
            this.DJReset.Text = "Reset";
            this.DJPathLength.Location = new Point(120, 40);
            this.DJPathLength.Name = "DJPathLength";
            this.DJPathLength.Size = new Size(100, 24);
            this.DJPathLength.Text = "Path length";
            this.DJIntegrity.Location = new Point(230, 40);
            this.DJIntegrity.Name = "DJIntegrity";
            this.DJIntegrity.Size = new Size(100, 24);
            this.DJIntegrity.Text = "Integrity";
            this.DJFrequencyTest.Location = new Point(340, 40);
            this.DJFrequencyTest.Name = "DJFrequencyTest";
            this.DJFrequencyTest.Size = new Size(115, 24);
            this.DJFrequencyTest.Text = "Frequency sweep";
            this.DJLowFreqLabel.Location = new Point(462, 45);
            this.DJLowFreqLabel.Name = "DJLowFreqLabel";
            this.DJLowFreqLabel.Size = new Size(75, 20);
            this.DJLowFreqLabel.Text = "Lowest (MHz)";
            this.DJLowFrequency.Location = new Point(540, 42);
            this.DJLowFrequency.Name = "DJLowFrequency";
            this.DJLowFrequency.Size = new Size(50, 20);
            this.DJLowFrequency.Minimum = new decimal(1);
            this.DJLowFrequency.Maximum = new decimal(100);
            this.DJLowFrequency.Value = new decimal(12);
            this.DJLowFrequency.Enabled = false;
            this.DJHighFreqLabel.Location = new Point(598, 45);
            this.DJHighFreqLabel.Name = "DJHighFreqLabel";
            this.DJHighFreqLabel.Size = new Size(78, 20);
            this.DJHighFreqLabel.Text = "Highest (MHz)";
            this.DJHighFrequency.Location = new Point(678, 42);
            this.DJHighFrequency.Name = "DJHighFrequency";
            this.DJHighFrequency.Size = new Size(50, 20);
            this.DJHighFrequency.Minimum = new decimal(1);
            this.DJHighFrequency.Maximum = new decimal(100);
            this.DJHighFrequency.Value = new decimal(25);
            this.DJHighFrequency.Enabled = false;
            this.DJBoardFileCheckbox.Location = new Point(12, 68);
            this.DJBoardFileCheckbox.Name = "DJBoardFileCheckbox";
            this.DJBoardFileCheckbox.Size = new Size(100, 24);
            this.DJBoardFileCheckbox.Text = "Board file";
            this.DJBoardFile.Location = new Point(120, 70);
            this.DJBoardFile.Name = "DJBoardFile";
            this.DJBoardFile.Size = new Size(520, 20);
            this.DJBoardFile.Enabled = false;
            this.DJBoardFileBrowseButton.Location = new Point(653, 68);
            this.DJBoardFileBrowseButton.Name = "DJBoardFileBrowseButton";
            this.DJBoardFileBrowseButton.Text = "Browse...";
            this.DJBoardFileBrowseButton.Enabled = false;
            this.DJCommandCheckBox.Location = new Point(12, 96);
            this.DJCommandCheckBox.Name = "DJCommandCheckBox";
            this.DJCommandCheckBox.Size = new Size(100, 24);
            this.DJCommandCheckBox.Text = "Command";
            this.DJCommandtextbox.Location = new Point(120, 98);
            this.DJCommandtextbox.Name = "DJCommandtextbox";
            this.DJCommandtextbox.Size = new Size(520, 20);
            this.DJCommandtextbox.Enabled = false;
            this.DJStartButton.Location = new Point(570, 126);
            this.DJStartButton.Name = "DJStartButton";
            this.DJStartButton.Text = "Start";
            this.DJStopButton.Location = new Point(653, 126);
            this.DJStopButton.Name = "DJStopButton";
            this.DJStopButton.Text = "Stop";
            this.DJOutputGroupBox.Controls.AddRange(new Control[] {
                this.DJOutputEditBox, this.DJCLrButton
            });
            this.DJOutputGroupBox.Location = new Point(12, 155);
            this.DJOutputGroupBox.Name = "DJOutputGroupBox";
            this.DJOutputGroupBox.Size = new Size(716, 355);
            this.DJOutputGroupBox.Text = "Output";
            this.DJOutputEditBox.Location = new Point(6, 19);
            this.DJOutputEditBox.Name = "DJOutputEditBox";
            this.DJOutputEditBox.Size = new Size(704, 298);
            this.DJOutputEditBox.ContextMenuStrip = this.contextMenuStrip1;
            this.DJOutputEditBox.ReadOnly = true;
            this.DJCLrButton.Location = new Point(635, 322);
            this.DJCLrButton.Name = "DJCLrButton";
            this.DJCLrButton.Text = "Clear";
            //
            // Configuration
            //
            this.Configuration.Controls.AddRange(new Control[] {
                this.label1, this.ConfigFileEditor, this.ConfigFileEditorBrowse, this.label2,
                this.EthBatchFileName, this.EthBatchFileBrowse, this.label3, this.EthARPFilePath,
                this.EthARPFilePathBrowse, this.label4, this.EthARPFileName
            });
            this.Configuration.Name = "Configuration";
            this.Configuration.Text = "Configuration";
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(150, 20);
            this.label1.Text = "Editor program";
            this.ConfigFileEditor.Location = new Point(170, 12);
            this.ConfigFileEditor.Name = "ConfigFileEditor";
            this.ConfigFileEditor.Size = new Size(470, 20);
            this.ConfigFileEditor.Text = "notepad.exe";
            this.ConfigFileEditorBrowse.Location = new Point(653, 10);
            this.ConfigFileEditorBrowse.Name = "ConfigFileEditorBrowse";
            this.ConfigFileEditorBrowse.Text = "Browse...";
            this.label2.Location = new Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new Size(150, 20);
            this.label2.Text = "Batch file";
            this.EthBatchFileName.Location = new Point(170, 42);
            this.EthBatchFileName.Name = "EthBatchFileName";
            this.EthBatchFileName.Size = new Size(470, 20);
            this.EthBatchFileName.Text = "ethfind.bat";
            this.EthBatchFileBrowse.Location = new Point(653, 40);
            this.EthBatchFileBrowse.Name = "EthBatchFileBrowse";
            this.EthBatchFileBrowse.Text = "Browse...";
            this.label3.Location = new Point(12, 75);
            this.label3.Name = "label3";
            this.label3.Size = new Size(150, 20);
            this.label3.Text = "ARP cache table folder";
            this.EthARPFilePath.Location = new Point(170, 72);
            this.EthARPFilePath.Name = "EthARPFilePath";
            this.EthARPFilePath.Size = new Size(470, 20);
            this.EthARPFilePath.Text = "";
            this.EthARPFilePathBrowse.Location = new Point(653, 70);
            this.EthARPFilePathBrowse.Name = "EthARPFilePathBrowse";
            this.EthARPFilePathBrowse.Text = "Browse...";
            this.label4.Location = new Point(12, 105);
            this.label4.Name = "label4";
            this.label4.Size = new Size(150, 20);
            this.label4.Text = "ARP cache table file name";
            this.EthARPFileName.Location = new Point(170, 102);
            this.EthARPFileName.Name = "EthARPFileName";
            this.EthARPFileName.Size = new Size(470, 20);
            this.EthARPFileName.Text = "arpcache.txt";
            //
            // Sd560v2Config
            //
            this.ClientSize = new Size(760, 600);
            this.Controls.Add(this.Sd560v2USB);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Sd560v2Config";
            this.Text = "Sd560v2Config";
            //
            // event handlers, wired once every control exists and has its initial values
            //
            this.wrkdbgjtag.DoWork += new DoWorkEventHandler(this.wrkdbgjtag_DoWork);
            this.wrkdbgjtag.ProgressChanged += new ProgressChangedEventHandler(this.wrkdbgjtag_ProgressChanged);
            this.wrkdbgjtag.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.wrkdbgjtag_RunWorkerCompleted);
            this.wrkusbstatus.DoWork += new DoWorkEventHandler(this.wrkusbstatus_DoWork);
            this.wrkusbstatus.ProgressChanged += new ProgressChangedEventHandler(this.wrkusbstatus_ProgressChanged);
            this.wrkusbstatus.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.wrkusbstatus_RunWorkerCompleted);
            this.DJStartButton.Click += new System.EventHandler(this.DJStartButton_Click);
            this.DJCLrButton.Click += new System.EventHandler(this.DJCLrButton_Click);
            this.DJStopButton.Click += new System.EventHandler(this.DJStopButton_Click);
            this.DJBoardFileBrowseButton.Click += new System.EventHandler(this.DJBoardFileBrowseButton_Click);
            this.DJBoardFileCheckbox.CheckedChanged += new System.EventHandler(this.DJBoardFileCheckbox_CheckedChanged);
            this.DJFrequencyTest.CheckedChanged += new System.EventHandler(this.DJFrequencyTest_CheckedChanged);
            this.DJCommandCheckBox.CheckedChanged += new System.EventHandler(this.DJCommandCheckBox_CheckedChanged);
            this.DJAdapterComboBox.SelectedIndexChanged += new System.EventHandler(this.DJAdapterComboBox_SelectedIndexChanged);
            this.DCCommandCombobox.SelectedIndexChanged += new System.EventHandler(this.DCCommandCombobox_SelectedIndexChanged);
            this.DCAdapterCombobox.SelectedIndexChanged += new System.EventHandler(this.DCAdapterCombobox_SelectedIndexChanged);
            this.DCArgumentsBrowse.Click += new System.EventHandler(this.DCArgumentsBrowse_Click);
            this.DCClrOptButton.Click += new System.EventHandler(this.DCClrOptButton_Click);
            this.DCStartButton.Click += new System.EventHandler(this.DCStartButton_Click);
            this.DCStopButton.Click += new System.EventHandler(this.DCStopButton_Click);
            this.wrkdtcconf.DoWork += new DoWorkEventHandler(this.wrkdtcconf_DoWork);
            this.wrkdtcconf.ProgressChanged += new ProgressChangedEventHandler(this.wrkdtcconf_ProgressChanged);
            this.wrkdtcconf.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.wrkdtcconf_RunWorkerCompleted);
            this.FormClosed += new FormClosedEventHandler(this.Sd560v2Config_FormClosed);
            this.Find.Click += new System.EventHandler(this.Find_Click);
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            this.EthClearList.Click += new System.EventHandler(this.EthClearList_Click);
            this.EthernetFind.Click += new System.EventHandler(this.EthernetFind_Click);
            this.EthernetCancel.Click += new System.EventHandler(this.Cancel_Click);
            this.EthernetClearList.Click += new System.EventHandler(this.EthernetClearList_Click);
            this.EthBatchFileBrowse.Click += new System.EventHandler(this.EthBatchFileBrowse_Click);
            this.EthARPFilePathBrowse.Click += new System.EventHandler(this.EthARPFilePathBrowse_Click);
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.wrkethtest.DoWork += new DoWorkEventHandler(this.wrkethtest_DoWork);
            this.wrkethtest.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.wrkethtest_RunWorkerCompleted);
            this.documentationToolStripMenuItem.Click += new System.EventHandler(this.documentationToolStripMenuItem_Click);
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            this.Sd560v2USB.Selected += new TabControlEventHandler(this.Sd560v2USB_Selected);
            this.USBTestLB.CheckedChanged += new System.EventHandler(this.USBTestLB_CheckedChanged);
            this.USBStatusClrOutput.Click += new System.EventHandler(this.USBStatusClrOutput_Click);
            this.USBStatusStart.Click += new System.EventHandler(this.USBStatusStart_Click);
            this.USBStatusStop.Click += new System.EventHandler(this.USBStatusStop_Click);
            this.USBPrintStatus.CheckedChanged += new System.EventHandler(this.USBPrintStatus_CheckedChanged);
            this.USBStatusEEOS.CheckedChanged += new System.EventHandler(this.USBStatusEEOS_CheckedChanged);
            this.USBStatusLCValue.KeyPress += new KeyPressEventHandler(this.USBStatusLCValue_KeyPress);
            this.USBStatusLCValue.TextChanged += new System.EventHandler(this.USBStatusLCValue_TextChanged);
            this.Start.Click += new System.EventHandler(this.Start_Click);
            this.FindConnected.CheckedChanged += new System.EventHandler(this.FindConnected_CheckedChanged);
            this.killServer.CheckedChanged += new System.EventHandler(this.killServer_CheckedChanged);
            this.EditOpts.CheckedChanged += new System.EventHandler(this.EditOpts_CheckedChanged);
            this.browse.Click += new System.EventHandler(this.browse_Click);
            this.OutputClear.Click += new System.EventHandler(this.OutputClear_Click);
            this.ConfigFileEditorBrowse.Click += new System.EventHandler(this.ConfigFileEditorBrowse_Click);
            ((ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((ISupportInitialize)(this.DJLowFrequency)).EndInit();
            ((ISupportInitialize)(this.DJHighFrequency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
