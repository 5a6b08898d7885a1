/*
 * Runs Record and Intercom against a simulated device and checks both the JSON command and the
 * audio. TCPDEMO_SPEAKER and TCPDEMO_MIC are pointed at wave files. The speaker file is read back
 * to find the device's 440 Hz tone, and the device's saved copy of what the form sent is decoded
 * to find the mic's 1 kHz tone. The last test calls DoServerDataReceived directly. It traces how
 * the first frames are read as replies and all frames after the OK as audio.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AudioDemo_Tcp.Codec;
using TcpDemo.Common;
using Xunit;

namespace TcpDemo.Tests
{
    public class SoundCardTests
    {
        [Fact]
        public void RecordPlaysTheDevicesAudioAndConnectsAgain()
        {
            string folder = Audio.Folder();
            string speaker = Path.Combine(folder, "speaker.wav");
            Environment.SetEnvironmentVariable("TCPDEMO_SPEAKER", speaker);
            string tone = Audio.Tone(Path.Combine(folder, "tone.wav"), 16000, 440, 3);
            // The device is given the 3-second tone, so there is audio to play for the whole
            // session.
            int port = Audio.StartDevice(tone, folder);
            using (var driver = new FormDriver())
            {
                driver.Get<RadioButton>("radBtnRecord").Checked = true;
                driver.Get<ComboBox>("cmbBoxRecordPayload").SelectedItem = "pcm";
                // Record mode sends sendonly with mic input, gain 40 and priority 1, and the
                // chosen 32000 goes into the command as picked.
                driver.Get<ComboBox>("cmbBoxRecordSamplerate").SelectedItem = 32000;
                driver.Connect(port);
                Assert.Contains("\"Mode\":\"sendonly\",\"Volume\":0,\"Priority\":1,\"InputSource\":\"mic\",\"Gain\":40,\"PayloadType\":\"pcm\",\"SampleRate\":32000", driver.Log);
                // A level above 50 on the bar shows the device's tone arriving.
                Assert.True(FormDriver.WaitFor(() => driver.Get<ProgressBar>("prgBarRecord").Value > 50));
                Assert.True(driver.Get<Button>("btnDisconnect").Enabled);
                // A condition that never holds makes WaitFor a plain 1.5-second wait, so audio
                // flows before Disconnect.
                FormDriver.WaitFor(() => false, 1500);
                driver.Get<Button>("btnDisconnect").PerformClick();
                driver.WaitReady();
                Assert.Contains("Client record finish.", driver.Log);

                short[] played = Audio.ReadWave(speaker, out int rate);
                Assert.Equal(16000, rate);
                Assert.True(Audio.HasTone(played, rate, 440));

                // The next Connect goes to the port entered now.
                int other = Audio.StartDevice(tone, folder);
                driver.Connect(other);
                Assert.True(FormDriver.WaitFor(() => driver.Get<Button>("btnDisconnect").Enabled));
                // Two connected lines show that the same form built a fresh link after the first
                // one finished.
                Assert.Equal(2, Lines(driver.Log, "has connected."));
                Assert.Contains("Server 127.0.0.1:" + other + " has connected.", driver.Log);
            }
        }

        /// <summary>
        /// Counts the log lines containing part, splitting on newline only.
        /// </summary>
        private static int Lines(string text, string part)
        {
            return text.Split('\n').Count(line => line.Contains(part));
        }

        [Fact]
        public void IntercomSendsTheMicrophoneAndPlaysTheDevice()
        {
            string folder = Audio.Folder();
            string speaker = Path.Combine(folder, "speaker.wav");
            Environment.SetEnvironmentVariable("TCPDEMO_SPEAKER", speaker);
            // The mic plays an 8 kHz file with a 1 kHz tone, while the device sends a 16 kHz file
            // with a 440 Hz tone.
            Environment.SetEnvironmentVariable("TCPDEMO_MIC", Audio.Tone(Path.Combine(folder, "mic.wav"), 8000, 1000, 3));
            int port = Audio.StartDevice(Audio.Tone(Path.Combine(folder, "tone.wav"), 16000, 440, 3), folder);
            using (var driver = new FormDriver())
            {
                driver.Get<RadioButton>("radBtnIntercom").Checked = true;
                driver.Get<ComboBox>("cmbBoxIntercomPayload").SelectedItem = "g722";
                driver.Connect(port);
                // With g722 the sample rate box is disabled, so the command carries 0.
                Assert.Contains("\"Mode\":\"recvsend\",\"Volume\":0,\"Priority\":1,\"InputSource\":\"mic\",\"Gain\":40,\"PayloadType\":\"g722\",\"SampleRate\":0", driver.Log);
                Assert.True(FormDriver.WaitFor(() => driver.Get<ProgressBar>("prgBarIntercomPlay").Value > 50 && driver.Get<ProgressBar>("prgBarIntercomRecord").Value > 50));
                FormDriver.WaitFor(() => false, 1500);
                driver.Get<Button>("btnDisconnect").PerformClick();
                driver.WaitReady();
                Assert.Contains("Client intercom finish.", driver.Log);
            }
            // Cleared so that later tests in the same process don't take their mic from this file.
            Environment.SetEnvironmentVariable("TCPDEMO_MIC", null);

            short[] played = Audio.ReadWave(speaker, out int rate);
            Assert.Equal(16000, rate);
            Assert.True(Audio.HasTone(played, rate, 440));
            byte[] sent = Audio.Saved(folder, "received1.g722");
            Assert.True(sent.Length > 8000);
            // Decoded at 16 kHz, the saved stream still holds the 1 kHz tone, so the 8 kHz mic
            // audio arrives at the right pitch.
            Assert.True(Audio.HasTone(new G722().Decode(sent, 0, sent.Length), 16000, 1000));
        }

        [Fact]
        public void DeviceRepliesAreReadBeforeTheAudio()
        {
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            int port = ((IPEndPoint)device.LocalEndpoint).Port;
            Environment.SetEnvironmentVariable("TCPDEMO_SPEAKER", null);
            // This client never connects; it is only passed as the sender argument to
            // DoServerDataReceived.
            var client = new AdvanceTcpClient(IPAddress.Loopback, port, null, null, null, null);
            // No using block, because the test disposes the form itself to check that closing the
            // window closes the link.
            var driver = new FormDriver();
            driver.Get<RadioButton>("radBtnRecord").Checked = true;
            driver.Get<ComboBox>("cmbBoxRecordPayload").SelectedItem = "pcm";
            driver.Connect(port);
            Socket accepted = device.AcceptSocket();
            var level = driver.Get<ProgressBar>("prgBarRecord");

            // Replies appear at the top of the log. Ring (180) is shown with its meaning, and the
            // form keeps waiting for the OK.
            Reply(driver, client, "{\"Result\":180}");
            Assert.StartsWith(">> Server: 127.0.0.1:" + port + " --> \n   {\"Result\":180},Result: Ring", driver.Log);
            // A reply with no value is logged as is, with no meaning, and Disconnect stays
            // disabled.
            Reply(driver, client, "{\"Result\":}");
            Assert.StartsWith(">> Server: 127.0.0.1:" + port + " --> \n   {\"Result\":}\n", driver.Log);
            Assert.False(driver.Get<Button>("btnDisconnect").Enabled);

            // The reply and the first audio in one frame: only the bytes after the reply are audio.
            short[] loud = Enumerable.Range(0, 320).Select(i => (short)(i % 2 == 0 ? 20000 : -20000)).ToArray();
            var audio = new byte[640];
            Buffer.BlockCopy(loud, 0, audio, 0, 640);
            // 640 bytes of ±20000 share a frame with the OK. Level 86 agrees with 20·log10(20000)
            // ≈ 86.0, so only the bytes after the reply were measured.
            Reply(driver, client, "{\"Result\":200}", audio);
            Assert.Contains("{\"Result\":200},Result: OK", driver.Log);
            Assert.Contains("StartRecord():0", driver.Log);
            Assert.True(driver.Get<Button>("btnDisconnect").Enabled);
            Assert.Equal(86, level.Value);

            // Later frames are audio, even one that looks like a reply.
            driver.Form.DoServerDataReceived(client, new byte[64], 0, 64);
            Assert.Equal(0, level.Value);
            Reply(driver, client, "{\"Result\":180}");
            Assert.Equal(1, Lines(driver.Log, "Result: Ring"));

            // Closing the window stops the audio and closes the link.
            driver.Dispose();
            // The timeout makes Receive throw after 5 s instead of hanging if the link is never
            // closed. A return of 0 is the close.
            accepted.ReceiveTimeout = 5000;
            var rest = new byte[4096];
            int count;
            while ((count = accepted.Receive(rest)) > 0)
            {
            }
            Assert.Equal(0, count);
            device.Stop();
        }

        private static void Reply(FormDriver driver, AdvanceTcpClient client, string reply, byte[] audio = null)
        {
            // Two filler bytes and offset 2 check that the handler honours the offset instead of
            // reading from the start of the array.
            byte[] frame = Encoding.UTF8.GetBytes("xx" + reply).Concat(audio ?? new byte[0]).ToArray();
            driver.Form.DoServerDataReceived(client, frame, 2, frame.Length - 2);
        }
    }
}
