/*
 * Connects to a TCP server and runs one of three audio modes chosen by the radio buttons:
 * streaming a local file, two-way intercom, or one-way record. btnConnect_Click checks the inputs,
 * fills cmdCtrlObj, opens a fresh AdvanceTcpClient wired to the three DoServer* callbacks, and
 * then either starts file play at once (the "Old version" box) or sends cmdCtrlObj as JSON.
 * DoServerDataReceived treats incoming bytes as a JSON status reply until a reply with result 200
 * flips isDataFrame. After that, bytes are decoded by payload type and written to the sound card.
 * DoServerDisconnected stops whatever is running and clears isDataFrame and hasSendControlCommand
 * so the next connection starts again with JSON parsing. The helpers that touch controls check
 * InvokeRequired, so the callbacks can arrive off the UI thread.
 */
using AudioDemo_Tcp.Codec;
using AudioDemo_Tcp.Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows.Forms;
using TcpDemo.Common;
using g711audio;
using System.Net;
using System.Text;

namespace TcpDemo
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Status codes compared against the Result field of the server's JSON reply; 200 starts
        /// the selected mode, 180 is only logged.
        /// </summary>
        public const int RET_OK = 200;
        public const int RET_RING = 180;
        /// <summary>
        /// Set by btnConnect_Click from the checked radio button; every callback switches on it to
        /// choose which player to stop and which progress bars to reset.
        /// </summary>
        private OperateTypes operateType = OperateTypes.otPlayFile;
        public delegate void DelegateWriteWaveData(short[] aBuffer, int offset, int count);
        /// <summary>
        /// Replaced on every connect; the old client is disconnected first, and its callbacks still
        /// point at this form.
        /// </summary>
        private AdvanceTcpClient tcpClient = null;
        /// <summary>
        /// Built on the first connect and edited in place afterwards. It is serialized as the
        /// control command, and its PayloadType and SampleRate also drive the decoding of received
        /// audio.
        /// </summary>
        private CommandControl cmdCtrlObj = null;
        /// <summary>
        /// Guards btnConnect_Click against running again while a connect is in progress; it is
        /// always cleared in the finally block, even on the early returns.
        /// </summary>
        private bool isConnecting = false;
        /// <summary>
        /// False while a server reply is still expected as JSON; true once audio data is flowing,
        /// so later chunks skip JSON parsing. It is cleared only in DoServerDisconnected.
        /// </summary>
        private bool isDataFrame = false;
        /// <summary>
        /// Set as the JSON control command goes out, and cleared on disconnect.
        /// </summary>
        private bool hasSendControlCommand = false;
        /// <summary>
        /// Created on first use in StartPlayFile and reused by later sessions.
        /// </summary>
        private PlayAudioFile playAudioFile = null;
        /// <summary>
        /// Created on the first 200 reply in intercom or record mode, and stopped but kept between
        /// sessions.
        /// </summary>
        private SoundCardManager soundCardManager = null;
        /// <summary>
        /// Created in btnConnect_Click only when the payload is g722, before the command is sent;
        /// until then g722 data is not decoded.
        /// </summary>
        private G722 g722Obj = null;

        public FrmMain()
        {
            InitializeComponent();
        }

        #region TcpClient event methods
        /// <summary>
        /// Logs the peer and zeroes the bars of the current mode: one file bar, the speaker and
        /// recorder bars for intercom, or the single record bar (wmPlayOnly) for record.
        /// </summary>
        public void DoServerConnected(AdvanceTcpClient client)
        {
            DisplayStatusInfo(string.Format("Server {0} has connected.", client.RemoteEndPoint));
            switch (operateType)
            {
                case OperateTypes.otPlayFile:
                    DoUpdatePlayFileProgress(0);
                    break;
                case OperateTypes.otIntercom:
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmFull, true, 0);
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmFull, false, 0);
                    break;
                case OperateTypes.otRecord:
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmPlayOnly, true, 0);
                    break;
            }
        }

        /// <summary>
        /// Handles every received chunk. Before the data phase the chunk should start with a JSON
        /// reply. A 200 reply starts the mode and sets isDataFrame, and any bytes after the JSON in
        /// the same chunk go on to the audio path. Other results are logged and the chunk is
        /// dropped. A chunk with no complete JSON object, or one that arrives before a command was
        /// sent, skips the reply handling and goes straight to the audio path.
        /// </summary>
        public void DoServerDataReceived(AdvanceTcpClient client, byte[] data, int offset, int count)
        {
            int result;
            string commandText;
            int dataOffset;
            if (!isDataFrame)
            {
                result = TryCommandParse(data, offset, count, out commandText, out dataOffset);
                if (!string.IsNullOrEmpty(commandText))
                {
                    if (hasSendControlCommand)
                    {
                        bool hasAudioData = false;
                        switch (result)
                        {
                            case RET_OK:
                                // Set before the mode starts, so chunks that arrive while it is
                                // starting are already treated as audio.
                                isDataFrame = true;
                                DisplayStatusInfo(string.Format("Server: {0} --> ", client.RemoteEndPoint), commandText + ",Result: OK");
                                int ret = -1;
                                switch (operateType)
                                {
                                    case OperateTypes.otPlayFile:
                                        // On failure StartPlayFile has already disconnected and
                                        // reset the form, so nothing else is done with this chunk.
                                        if (StartPlayFile(client) < 0) return;
                                        break;
                                    case OperateTypes.otIntercom:
                                        if (soundCardManager == null)
                                        {
                                            soundCardManager = new SoundCardManager(DoUpdateIntercomOrRecordProgress, DoSoundCardStart, DoSoundCardFinish);
                                        }
                                        // Intercom opens the card at the command's rate only for
                                        // pcm; every other payload uses 16000. For example, g711a
                                        // gives 16000, and pcm at 8000 gives 8000.
                                        ret = soundCardManager.Start(WorkModes.wmFull, cmdCtrlObj.PayloadType, cmdCtrlObj.PayloadType == PayloadTypes.pcm ? cmdCtrlObj.SampleRate : 16000, client);
                                        DisplayStatusInfo("StartIntercom():" + ret.ToString());
                                        break;
                                    case OperateTypes.otRecord:
                                        if (soundCardManager == null)
                                        {
                                            soundCardManager = new SoundCardManager(DoUpdateIntercomOrRecordProgress, DoSoundCardStart, DoSoundCardFinish);
                                        }
                                        // Record mode caps the pcm rate at 16000: pcm 24000 or
                                        // 32000 gives 16000, pcm 8000 stays 8000, and other
                                        // payloads use 16000.
                                        ret = soundCardManager.Start(WorkModes.wmPlayOnly, cmdCtrlObj.PayloadType, cmdCtrlObj.PayloadType == PayloadTypes.pcm ? (cmdCtrlObj.SampleRate > 16000 ? 16000 : cmdCtrlObj.SampleRate) : 16000, client);
                                        DisplayStatusInfo("StartRecord():" + ret.ToString());
                                        break;
                                }
                                EnableControlGui(false);
                                // Moves the window past the JSON reply so only trailing audio is
                                // decoded. For example, offset 0, count 300 and a 120-byte reply
                                // give dataOffset 120, so count becomes 180 and offset becomes
                                // 120.
                                if (dataOffset > 0)
                                {
                                    count -= (dataOffset - offset);
                                    offset = dataOffset;
                                    hasAudioData = true;
                                }
                                break;
                            case RET_RING:
                                DisplayStatusInfo(string.Format("Server: {0} --> ", client.RemoteEndPoint), commandText + ",Result: Ring");
                                break;
                            default:
                                DisplayStatusInfo(string.Format("Server: {0} --> ", client.RemoteEndPoint), commandText);
                                break;
                        }
                        // The reply chunk ends here unless a 200 reply carried trailing audio.
                        // After a non-200 reply isDataFrame is still false, so the next chunk is
                        // parsed as JSON again.
                        if (!hasAudioData) return;
                    }
                }
            }

            // In file play mode received bytes are ignored; only intercom and record feed the
            // sound card.
            switch (operateType)
            {
                case OperateTypes.otPlayFile:
                    break;
                case OperateTypes.otIntercom:
                case OperateTypes.otRecord:
                    if (soundCardManager != null)
                    {
                        short[] buffer = null;
                        switch (cmdCtrlObj.PayloadType)
                        {
                            // G.711 mu-law and A-law bytes are decoded to 16-bit samples and then
                            // passed through Resample8kTo16k before they are written.
                            case PayloadTypes.g711u:
                                short[] aBuffer = null;
                                MuLawDecoder.MuLawDecode(data, offset, count, out aBuffer);
                                if (aBuffer != null)
                                {
                                    SoundCardManager.Resample8kTo16k(aBuffer, out buffer);
                                }
                                break;
                            case PayloadTypes.g711a:
                                short[] bBuffer = null;
                                ALawDecoder.ALawDecode(data, offset, count, out bBuffer);
                                if (bBuffer != null)
                                {
                                    SoundCardManager.Resample8kTo16k(bBuffer, out buffer);
                                }
                                break;
                            // G.722 is decoded by the shared g722Obj; if it was never created,
                            // buffer stays null and nothing is written.
                            case PayloadTypes.g722:
                                if (g722Obj != null)
                                {
                                    buffer = g722Obj.Decode(data, offset, count);
                                }
                                break;
                            // Raw pcm is written unchanged when the command's rate equals the
                            // card's rate, and otherwise resampled from the command's rate to
                            // 16000. For example, record at 24000 opens the card at 16000, so the
                            // data is resampled from 24000 to 16000.
                            default:
                                if (cmdCtrlObj.SampleRate == soundCardManager?.Samplerate)
                                {
                                    soundCardManager?.WriteData(data, offset, count);
                                }
                                else
                                {
                                    short[] pcmBuffer = null;
                                    SoundCardManager.ResampleData(data, offset, count, cmdCtrlObj.SampleRate, 16000, out pcmBuffer);
                                    if (pcmBuffer != null)
                                    {
                                        soundCardManager?.WriteData(pcmBuffer);
                                    }
                                }
                                break;
                        }
                        if (buffer != null)
                        {
                            soundCardManager?.WriteData(buffer);
                        }
                        // The level is computed from the bytes as received, before decoding, and
                        // shown on the play-side bar of the current work mode.
                        double? dbRet = soundCardManager?.CalcDbBase(data, offset, count);
                        DoUpdateIntercomOrRecordProgress(soundCardManager.WorkMode, true, (long)dbRet.Value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Also called directly by StartPlayFile when play fails, so client may be null. It stops
        /// the active player, zeroes the bars, clears both protocol flags and re-enables Connect.
        /// </summary>
        public void DoServerDisconnected(AdvanceTcpClient client)
        {
            DisplayStatusInfo(string.Format("Server {0} has disconnected.", client?.RemoteEndPoint));
            switch (operateType)
            {
                case OperateTypes.otPlayFile:
                    if (playAudioFile != null)
                        playAudioFile.StopPlay();
                    DoUpdatePlayFileProgress(0);
                    break;
                case OperateTypes.otIntercom:
                    if (soundCardManager != null)
                        soundCardManager.Stop();
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmFull, true, 0);
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmFull, false, 0);
                    break;
                case OperateTypes.otRecord:
                    if (soundCardManager != null)
                        soundCardManager.Stop();
                    DoUpdateIntercomOrRecordProgress(WorkModes.wmPlayOnly, true, 0);
                    break;
            }
            isDataFrame = false;
            hasSendControlCommand = false;
            EnableControlGui(true);
        }
        #endregion

        #region local method
        /// <summary>
        /// Replaces the designer's string items with int items. Record adds 24000 and 32000 to 8000
        /// and 16000. An index from -1 to Count-1 is applied, and any other index leaves the
        /// selection unchanged.
        /// </summary>
        private void LoadAudioSamplerate(bool isRecord, ComboBox cmbBox, int selectedIndex = 0)
        {
            cmbBox.Items.Clear();
            cmbBox.Items.Add(8000);
            cmbBox.Items.Add(16000);
            if (isRecord)
            {
                cmbBox.Items.Add(24000);
                cmbBox.Items.Add(32000);
            }
            if (selectedIndex >= -1 && selectedIndex < cmbBox.Items.Count)
            {
                cmbBox.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// ItemSize (0,1) with Fixed size mode shrinks the tab headers, so pages change only
        /// through the radio buttons. The handler is called directly because setting Checked to
        /// true when it is already true raises no CheckedChanged.
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            tabControl1.ItemSize = new System.Drawing.Size(0, 1);
            tabControl1.SizeMode = TabSizeMode.Fixed;
            radBtnPlayFile.Checked = true;
            radBtnPlayFile_CheckedChanged(sender, e);
            ListBoxStatus.Items.Clear();
            cmbBoxIntercomInputSource.SelectedIndex = 0;
            // Selecting index 0 raises SelectedIndexChanged, which disables the sample-rate
            // controls because the first payload is not pcm; the same holds for the record combo
            // below.
            cmbBoxIntercomPayload.SelectedIndex = 0;
            LoadAudioSamplerate(false, cmbBoxIntercomSamplerate, 0);
            cmbBoxRecordInputSource.SelectedIndex = 0;
            cmbBoxRecordPayload.SelectedIndex = 0;
            LoadAudioSamplerate(true, cmbBoxRecordSamplerate, 0);
            btnDisconnect.Enabled = false;
        }

        /// <summary>
        /// Marshals to the UI thread when needed. True gives the idle state (Connect on, Disconnect
        /// off), and false gives the reverse.
        /// </summary>
        private void EnableControlGui(bool isEnable)
        {
            if (btnConnect.InvokeRequired)
            {
                Action<bool> d = EnableControlGui;
                this.Invoke(d, new object[] { isEnable });
            }
            else
            {
                btnConnect.Enabled = isEnable;
                btnDisconnect.Enabled = !isEnable;
            }
        }

        #region display info method
        private delegate void DoLog(string msg);
        /// <summary>
        /// Newest entry goes on top with a "&gt;&gt; " prefix. Blank or whitespace text is ignored,
        /// and the oldest entry is removed once the list passes 100 items.
        /// </summary>
        private void DisplayStatusInfo(string InfoStr)
        {
            if (this.InvokeRequired)
            {
                DoLog CallBack = new DoLog(DisplayStatusInfo);
                this.Invoke(CallBack, new object[] { InfoStr });
            }
            else
            {
                if (InfoStr.Trim().Length > 0)
                {
                    ListBoxStatus.Items.Insert(0, ">> " + InfoStr);
                    if (ListBoxStatus.Items.Count > 100)
                    {
                        ListBoxStatus.Items.RemoveAt(ListBoxStatus.Items.Count - 1);
                    }
                }
            }
        }

        private delegate void DoLogMultiLine(string title, string msg);
        /// <summary>
        /// Inserts the indented message first and then the title above it, so the title reads
        /// first. After a title insert that takes the list past 100, the two bottom entries are
        /// removed.
        /// </summary>
        private void DisplayStatusInfo(string titleStr, string InfoStr)
        {
            if (this.InvokeRequired)
            {
                DoLogMultiLine CallBack = new DoLogMultiLine(DisplayStatusInfo);
                this.Invoke(CallBack, new object[] { titleStr, InfoStr });
            }
            else
            {
                if (InfoStr.Trim().Length > 0)
                {
                    ListBoxStatus.Items.Insert(0, "   " + InfoStr);
                }
                if (titleStr.Trim().Length > 0)
                {
                    ListBoxStatus.Items.Insert(0, ">> " + titleStr);
                    if (ListBoxStatus.Items.Count > 100)
                    {
                        ListBoxStatus.Items.RemoveAt(ListBoxStatus.Items.Count - 1);
                        ListBoxStatus.Items.RemoveAt(ListBoxStatus.Items.Count - 1);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the StartPlay result. A negative result stops play, disconnects the client and
        /// runs the disconnect handler so flags and buttons are reset; success locks the controls.
        /// </summary>
        private int StartPlayFile(AdvanceTcpClient tcpClient)
        {
            if (tcpClient == null) return -1;
            if (playAudioFile == null)
            {
                playAudioFile = new PlayAudioFile(DoUpdatePlayFileProgress, DoPlayFileStart, DoPlayFileFinish);
            }
            int ret = playAudioFile.StartPlay(txtBoxPlayFile.Text.Trim(), tcpClient);
            DisplayStatusInfo("StartPlay():" + ret.ToString());
            if (ret < 0)
            {
                playAudioFile?.StopPlay();
                tcpClient?.Disconnect(true);
                DoServerDisconnected(tcpClient);
            }
            else
            {
                EnableControlGui(false);
            }
            return ret;
        }

        /// <summary>
        /// Called when file sending starts; the progress bar range becomes 0 to the file size, so
        /// later progress values are byte counts.
        /// </summary>
        private void DoPlayFileStart(string fileName, long fileSize)
        {
            if (prgBarPlayFile.InvokeRequired)
            {
                Action<string, long> d = DoPlayFileStart;
                prgBarPlayFile.Invoke(d, new object[] { fileName, fileSize });
            }
            else
            {
                // Value is zeroed before Maximum changes, so the current value is never above a
                // smaller new maximum.
                prgBarPlayFile.Value = 0;
                prgBarPlayFile.Minimum = 0;
                prgBarPlayFile.Maximum = (int)fileSize;
                DisplayStatusInfo("Client start to send file:", string.Format("Size({0}),Path[{1}]", fileSize, fileName));
            }
        }

        /// <summary>
        /// pffFile means the whole file was sent, and any other flag is logged as interrupted.
        /// Either way the bar is reset and the client is disconnected.
        /// </summary>
        private void DoPlayFileFinish(AdvanceTcpClient client, PlayFinishFlags finishFlag, string fileName)
        {
            switch (finishFlag)
            {
                case PlayFinishFlags.pffFile:
                    DoUpdatePlayFileProgress(0);
                    DisplayStatusInfo("Client send file finish: [" + fileName + "]");
                    break;
                default:
                    DoUpdatePlayFileProgress(0);
                    DisplayStatusInfo("Client send file interrupted: [" + fileName + "]");
                    break;
            }
            client?.Disconnect(true);
        }

        /// <summary>
        /// Clamps to Maximum because ProgressBar.Value throws when set above its range.
        /// </summary>
        private void DoUpdatePlayFileProgress(long value)
        {
            if (prgBarPlayFile.InvokeRequired)
            {
                Action<long> d = DoUpdatePlayFileProgress;
                prgBarPlayFile.Invoke(d, new object[] { value });
            }
            else
            {
                if (value > prgBarPlayFile.Maximum) value = prgBarPlayFile.Maximum;
                prgBarPlayFile.Value = (int)value;
            }
        }

        /// <summary>
        /// Gives the bars of the started mode a 0 to 100 range and logs the start. When off the UI
        /// thread it re-invokes itself through OnSoundCardStart.
        /// </summary>
        private void DoSoundCardStart(WorkModes workMode)
        {
            switch (workMode)
            {
                case WorkModes.wmFull:
                    if (prgBarIntercomPlay.InvokeRequired || prgBarIntercomRecord.InvokeRequired)
                    {
                        this.Invoke(new OnSoundCardStart(DoSoundCardStart), new object[] { workMode });
                    }
                    else
                    {
                        prgBarIntercomPlay.Value = 0;
                        prgBarIntercomPlay.Minimum = 0;
                        prgBarIntercomPlay.Maximum = 100;
                        prgBarIntercomRecord.Value = 0;
                        prgBarIntercomRecord.Minimum = 0;
                        prgBarIntercomRecord.Maximum = 100;
                        DisplayStatusInfo("Client start to intercom:", "WorkMode(" + workMode.ToString() + ")");
                    }
                    break;
                case WorkModes.wmPlayOnly:
                    if (prgBarRecord.InvokeRequired)
                    {
                        this.Invoke(new OnSoundCardStart(DoSoundCardStart), new object[] { workMode });
                    }
                    else
                    {
                        prgBarRecord.Value = 0;
                        prgBarRecord.Minimum = 0;
                        prgBarRecord.Maximum = 100;
                        DisplayStatusInfo("Client start to record:", "WorkMode(" + workMode.ToString() + ")");
                    }
                    break;
            }
        }

        /// <summary>
        /// Only logs which mode ended; the bars are reset by the disconnect handler, not here.
        /// </summary>
        private void DoSoundCardFinish(WorkModes workMode)
        {
            switch (workMode)
            {
                case WorkModes.wmFull:
                    DisplayStatusInfo("Client intercom finish.");
                    break;
                case WorkModes.wmPlayOnly:
                    DisplayStatusInfo("Client record finish.");
                    break;
            }
        }

        /// <summary>
        /// In wmFull, isPlay chooses the speaker or the recorder bar; wmPlayOnly always updates
        /// prgBarRecord whatever isPlay is. Values are cast to int without clamping, so callers
        /// keep them within the bar range (0 to 100 after DoSoundCardStart).
        /// </summary>
        private void DoUpdateIntercomOrRecordProgress(WorkModes workMode, bool isPlay, long progressValue)
        {
            switch (workMode)
            {
                case WorkModes.wmFull:
                    if (isPlay)
                    {
                        if (prgBarIntercomPlay.InvokeRequired)
                        {
                            Action<WorkModes, bool, long> d = DoUpdateIntercomOrRecordProgress;
                            prgBarIntercomPlay.Invoke(d, new object[] { workMode, isPlay, progressValue });
                        }
                        else
                        {
                            prgBarIntercomPlay.Value = (int)progressValue;
                        }
                    }
                    else
                    {
                        if (prgBarIntercomRecord.InvokeRequired)
                        {
                            Action<WorkModes, bool, long> d = DoUpdateIntercomOrRecordProgress;
                            prgBarIntercomRecord.Invoke(d, new object[] { workMode, isPlay, progressValue });
                        }
                        else
                        {
                            prgBarIntercomRecord.Value = (int)progressValue;
                        }
                    }
                    break;
                case WorkModes.wmPlayOnly:
                    if (prgBarRecord.InvokeRequired)
                    {
                        Action<WorkModes, bool, long> d = DoUpdateIntercomOrRecordProgress;
                        prgBarRecord.Invoke(d, new object[] { workMode, isPlay, progressValue });
                    }
                    else
                    {
                        prgBarRecord.Value = (int)progressValue;
                    }
                    break;
            }
        }

        #region command parse method
        /// <summary>
        /// 对json的进行基本的解析,返回第一个{}包裹的json字符串的大小,-1为命令参数异常(0为不完整的json,大于0为实际数据的大小)
        /// </summary>
        private int JsonParse(byte[] command, int offset, int count)
        {
            // Returns -1 for a null buffer, an offset past the end or a negative count. Count is
            // trimmed to the bytes available. Zero count, or no closing brace, returns 0.
            if (command == null || offset >= command.Length || count < 0) return -1;
            int ret = 0;
            if (count > 0)
            {
                if (count > command.Length - offset) count = command.Length - offset;
                // Counts braces byte by byte with no string awareness and returns the length up to
                // the brace that brings depth to zero. For example, {"a":{}}xy gives depths 1, 2,
                // 1, 0 and returns 8. A '}' before any '{' ends the scan at once.
                int depth = 0;
                for (int i = offset; i < offset + count; ++i)
                {
                    if (command[i] == '{')
                    {
                        //json data begin
                        depth++;
                    }

                    if (command[i] == '}')
                    {
                        //json data end
                        depth--;
                        if (depth <= 0)
                        {
                            ret = (i - offset) + 1;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the reply's Result code, 0 when no complete object is found or it deserializes
        /// to null, or -2 on malformed JSON. commandText is filled whenever an object was found,
        /// even if parsing then fails. dataOffset stays -1 unless bytes follow the object.
        /// </summary>
        private int TryCommandParse(byte[] command, int cmdOffset, int count, out string commandText, out int dataOffset)
        {
            commandText = string.Empty;
            dataOffset = -1;
            int jsonSize = JsonParse(command, cmdOffset, count);
            if (jsonSize > 0)
            {
                if (jsonSize < count)
                {
                    dataOffset = cmdOffset + jsonSize;
                }
                commandText = Encoding.UTF8.GetString(command, cmdOffset, jsonSize);
                try
                {
                    CommandStatus cmdStatus = JsonConvert.DeserializeObject<CommandStatus>(commandText);
                    if (cmdStatus != null)
                    {
                        return cmdStatus.Result;
                    }
                }
                catch (JsonReaderException)
                {
                    return -2; //json数据格式非法
                }
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Shows the message in an error box if there is one, then brings up the tab of the current
        /// mode and focuses its main input so the user can correct it.
        /// </summary>
        private void ShowMessageDlg(string msgStr)
        {
            if (!string.IsNullOrEmpty(msgStr))
                MessageBox.Show(msgStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            switch (operateType)
            {
                case OperateTypes.otPlayFile:
                    tabControl1.SelectedTab = tbPagePlayFile;
                    txtBoxPlayFile.Focus();
                    break;
                case OperateTypes.otIntercom:
                    tabControl1.SelectedTab = tbPageIntercom;
                    cmbBoxIntercomPayload.Focus();
                    break;
                case OperateTypes.otRecord:
                    tabControl1.SelectedTab = tbPageRecord;
                    cmbBoxRecordPayload.Focus();
                    break;
            }
        }
        #endregion

        #region GUI events
        /// <summary>
        /// The three radio handlers only switch the visible tab; the mode itself is read from the
        /// radio buttons when Connect is clicked.
        /// </summary>
        private void radBtnPlayFile_CheckedChanged(object sender, EventArgs e)
        {
            if (radBtnPlayFile.Checked)
                tabControl1.SelectedTab = tbPagePlayFile;
        }

        private void radBtnIntercom_CheckedChanged(object sender, EventArgs e)
        {
            if (radBtnIntercom.Checked)
                tabControl1.SelectedTab = tbPageIntercom;
        }

        private void radBtnRecord_CheckedChanged(object sender, EventArgs e)
        {
            if (radBtnRecord.Checked)
                tabControl1.SelectedTab = tbPageRecord;
        }

        /// <summary>
        /// Checks the server address and the inputs of the selected mode, builds or edits
        /// cmdCtrlObj, and opens a new client. Any failed check shows a message and returns, with
        /// isConnecting still reset by the finally block.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (isConnecting) return;
            try
            {
                isConnecting = true;
                IPAddress ip;
                if (!IPAddress.TryParse(txtBoxServerIp.Text.Trim(), out ip))
                {
                    DisplayStatusInfo("Server ip [" + txtBoxServerIp.Text.Trim() + "] is invalid, please check it");
                    return;
                }
                // The port control itself limits the value to 1024 to 65535.
                int port = (int)numUpDownServerPort.Value;

                if (radBtnPlayFile.Checked)
                {
                    operateType = OperateTypes.otPlayFile;
                    string path = txtBoxPlayFile.Text.Trim();
                    if (!File.Exists(path))
                    {
                        ShowMessageDlg("Audio file not exist,play failed.");
                        return;
                    }
                    // Stays 0 unless the file is wave, in which case GetWaveFileProperties fills
                    // it. It is passed in the same CommandControl argument that carries the sample
                    // rate in the other modes.
                    var payload = 0;
                    // The extension is matched case-insensitively against the PayloadTypes names;
                    // if no name matches, wav or wave maps to pcm and any other extension is
                    // rejected.
                    string extension = Path.GetExtension(path).Replace(".", "");
                    PayloadTypes payloadType;
                    if (!Enum.TryParse<PayloadTypes>(extension, true, out payloadType))
                    {
                        if (extension.ToLower().CompareTo("wav") == 0 || extension.ToLower().CompareTo("wave") == 0)
                        {
                            payloadType = PayloadTypes.pcm;
                        }
                        else
                        {
                            ShowMessageDlg("Not support the audio file extension(." + extension + ")");
                            return;
                        }
                    }
                    if (payloadType == PayloadTypes.pcm)
                    {
                        long dataSize;
                        if (PlayAudioFile.GetWaveFileProperties(path, out dataSize, out payload) < 0)
                        {
                            ShowMessageDlg("Get audio file properties exception ,play failed.");
                            return;
                        }
                    }
                    if (cmdCtrlObj == null)
                    {
                        cmdCtrlObj = new CommandControl(ControlModes.recvonly, (int)numUpDownPlayVolume.Value, (int)numUpDownPriority.Value, InputSources.none, 0, payloadType, payload);
                    }
                    else
                    {
                        cmdCtrlObj.Edit(ControlModes.recvonly, (int)numUpDownPlayVolume.Value, (int)numUpDownPriority.Value, InputSources.none, 0, payloadType, payload);
                    }
                    playAudioFile?.StopPlay();
                }
                else if (radBtnIntercom.Checked)
                {
                    operateType = OperateTypes.otIntercom;
                    // Enum.Parse throws if the combo text is not an InputSources name, so the
                    // combo items must match its member names.
                    InputSources inputSource = (InputSources)Enum.Parse(typeof(InputSources), cmbBoxIntercomInputSource.Text.Trim().ToLower());
                    PayloadTypes payloadType;
                    if (!Enum.TryParse<PayloadTypes>(cmbBoxIntercomPayload.Text.Trim(), true, out payloadType))
                    {
                        ShowMessageDlg("Not support the payload(" + cmbBoxIntercomPayload.Text.Trim() + ")");
                        return;
                    }
                    // Left at 0 for non-pcm payloads, which the data handler then treats as 16000.
                    int samplerate = 0;
                    if (payloadType == PayloadTypes.pcm)
                    {
                        if (!int.TryParse(cmbBoxIntercomSamplerate.Text.Trim(), out samplerate))
                        {
                            ShowMessageDlg("Not support the sample rate(" + cmbBoxIntercomSamplerate.Text.Trim() + ")");
                            return;
                        }
                    }
                    if (cmdCtrlObj == null)
                    {
                        // Intercom sends recvsend with volume 0; record below sends sendonly, and
                        // file play above sends recvonly with the chosen volume.
                        cmdCtrlObj = new CommandControl(ControlModes.recvsend, 0, (int)numUpDownIntercomPriority.Value, inputSource, (byte)numUpDownIntercomInputGain.Value, payloadType, samplerate);
                    }
                    else
                    {
                        cmdCtrlObj.Edit(ControlModes.recvsend, 0, (int)numUpDownIntercomPriority.Value, inputSource, (byte)numUpDownIntercomInputGain.Value, payloadType, samplerate);
                    }
                    soundCardManager?.Stop();
                }
                else
                {
                    operateType = OperateTypes.otRecord;
                    InputSources inputSource = (InputSources)Enum.Parse(typeof(InputSources), cmbBoxRecordInputSource.Text.Trim().ToLower());
                    PayloadTypes payloadType;
                    if (!Enum.TryParse<PayloadTypes>(cmbBoxRecordPayload.Text.Trim(), true, out payloadType))
                    {
                        ShowMessageDlg("Not support the payload(" + cmbBoxRecordPayload.Text.Trim() + ")");
                        return;
                    }
                    int samplerate = 0;
                    if (payloadType == PayloadTypes.pcm)
                    {
                        if (!int.TryParse(cmbBoxRecordSamplerate.Text.Trim(), out samplerate))
                        {
                            ShowMessageDlg("Not support the sample rate(" + cmbBoxRecordSamplerate.Text.Trim() + ")");
                            return;
                        }
                    }
                    if (cmdCtrlObj == null)
                    {
                        cmdCtrlObj = new CommandControl(ControlModes.sendonly, 0, (int)numUpDownRecordPriority.Value, inputSource, (byte)numUpDownRecordInputGain.Value, payloadType, samplerate);
                    }
                    else
                    {
                        cmdCtrlObj.Edit(ControlModes.sendonly, 0, (int)numUpDownRecordPriority.Value, inputSource, (byte)numUpDownRecordInputGain.Value, payloadType, samplerate);
                    }
                    soundCardManager?.Stop();
                }

                // An existing client is disconnected, and a new one is made for the ip and port
                // entered now.
                if (tcpClient != null)
                {
                    tcpClient.Disconnect(false);
                }
                tcpClient = new AdvanceTcpClient(ip, port, DoServerConnected, DoServerDataReceived, DoServerDisconnected, null);
                if (ListBoxStatus.Items.Count > 0)
                    DisplayStatusInfo("- - - - - - - - - - - - - - - - - - - - - - - - - - -");
                // Waits at most 3000 ms on the UI thread for the connect task; if it has not
                // completed in time, the attempt is reported as failed.
                if (!tcpClient.Connect(8192, 16384, 0, 0, true, 0, true, 3000, false).Wait(3000))
                {
                    ShowMessageDlg("Connect to server" + txtBoxServerIp.Text.Trim() + " failed");
                    return;
                }
                // In compatible mode no JSON is exchanged: isDataFrame is set so server bytes skip
                // parsing, and sending starts right away.
                if (operateType == OperateTypes.otPlayFile && chkBoxCompatible.Checked)
                {
                    isDataFrame = true;
                    StartPlayFile(tcpClient);
                }
                else
                {
                    if (cmdCtrlObj != null)
                    {
                        // The G.722 decoder must exist before the first audio chunk arrives, so it
                        // is created before the command is sent.
                        if (cmdCtrlObj.PayloadType == PayloadTypes.g722)
                        {
                            if (g722Obj == null)
                                g722Obj = new G722();
                        }
                        System.Threading.Thread.Sleep(100);
                        string cmd = JsonConvert.SerializeObject(cmdCtrlObj);
                        // Only after this flag is set does a status reply with result 200 start
                        // the stream, so it is set before the command goes out.
                        hasSendControlCommand = true;
                        tcpClient.SendAsync(cmd).Done();
                        DisplayStatusInfo(string.Format("Client: {0} --> ", tcpClient.LocalEndPoint), cmd);
                    }
                    else
                    {
                        ShowMessageDlg("The control command can't be empty, please check it.");
                    }
                }
            }
            finally
            {
                isConnecting = false;
            }
        }

        /// <summary>
        /// Stops the player of the current mode first, then drops the connection. Flags and buttons
        /// are reset by DoServerDisconnected, not here.
        /// </summary>
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            if (operateType == OperateTypes.otPlayFile)
            {
                if (playAudioFile != null)
                {
                    playAudioFile.StopPlay();
                }
            }
            else if (operateType == OperateTypes.otIntercom)
            {
                if (soundCardManager != null)
                {
                    soundCardManager.Stop();
                }
            }
            else if (operateType == OperateTypes.otRecord)
            {
                if (soundCardManager != null)
                {
                    soundCardManager.Stop();
                }
            }

            if (tcpClient != null)
            {
                tcpClient.Disconnect(false);
            }
        }
        #endregion

        #region Log copy
        /// <summary>
        /// Closing the form goes through the same stop and disconnect path as the Disconnect
        /// button.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            btnDisconnect_Click(sender, e);
            ListBoxStatus.Items.Clear();
        }

        /// <summary>
        /// Copy is enabled only when a log line is selected, so MenuItemCopy_Click always has a
        /// SelectedItem.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MenuItemCopy.Enabled = ListBoxStatus.SelectedIndex >= 0;
        }

        private void MenuItemCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(ListBoxStatus.SelectedItem.ToString());
        }
        #endregion

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtBoxPlayFile.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// The sample-rate controls apply only to pcm and are compared without regard to case; the
        /// record handler below follows the same rule.
        /// </summary>
        private void cmbBoxIntercomPayload_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblIntercomSamplerate.Enabled = cmbBoxIntercomPayload.Text.ToLower() == "pcm";
            cmbBoxIntercomSamplerate.Enabled = lblIntercomSamplerate.Enabled;
        }

        private void cmbBoxRecordPayload_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblRecordSamplerate.Enabled = cmbBoxRecordPayload.Text.ToLower() == "pcm";
            cmbBoxRecordSamplerate.Enabled = lblRecordSamplerate.Enabled;
        }
    }
}
