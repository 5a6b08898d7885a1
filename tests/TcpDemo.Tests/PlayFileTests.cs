/*
 * Plays audio files to a simulated device and compares what the device saved with the source. In
 * compatible mode, the default, the file goes out unchanged with no JSON command. With compatible
 * mode off, a JSON command built from the page's settings goes first and the device's reply is
 * logged. Both paths are timed to show that the file is paced at its play rate rather than sent at
 * once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TcpDemo.Tests
{
    public class PlayFileTests
    {
        [Fact]
        public void OldVersionStreamsTheFileAtItsPlayRate()
        {
            string folder = Audio.Folder();
            // The tone is 1.5 s long, so a paced send takes at least about that long. 1200 ms
            // allows slack, while 5000 ms bounds it.
            string path = Audio.Tone(Path.Combine(folder, "tone.wav"), 16000, 440, 1.5);
            int port = Audio.StartDevice(null, folder);
            using (var driver = new FormDriver())
            {
                var progress = driver.Get<ProgressBar>("prgBarPlayFile");
                driver.Get<TextBox>("txtBoxPlayFile").Text = path;
                var watch = Stopwatch.StartNew();
                driver.Connect(port);
                // Connect stays disabled while the file plays, and the progress bar drops back to
                // 0 when it ends.
                Assert.False(driver.Get<Button>("btnConnect").Enabled);
                Assert.True(FormDriver.WaitFor(() => progress.Value > 0));
                driver.WaitReady();
                Assert.InRange(watch.ElapsedMilliseconds, 1200, 5000);
                Assert.Equal(0, progress.Value);

                string log = driver.Log;
                Assert.Contains("Server 127.0.0.1:" + port + " has connected.", log);
                Assert.Contains("Size(" + new FileInfo(path).Length + "),Path[" + path + "]", log);
                Assert.Contains("Client send file finish: [" + path + "]", log);
                // No brace anywhere in the log means no JSON command was sent in compatible mode.
                Assert.DoesNotContain("{", log);
                // The device kept every byte, header included.
                Assert.Equal(File.ReadAllBytes(path), Audio.Saved(folder, "received1.raw"));
            }
        }

        [Fact]
        public void ControlCommandThenStreamOnTheDevicesReply()
        {
            string folder = Audio.Folder();
            string wave = Audio.Tone(Path.Combine(folder, "tone.wav"), 16000, 440, 0.5);
            string mp3 = Path.Combine(folder, "tone.mp3");
            File.Copy(Path.Combine("data", "tone.mp3"), mp3);
            int port = Audio.StartDevice(null, folder);
            using (var driver = new FormDriver())
            {
                driver.Get<CheckBox>("chkBoxCompatible").Checked = false;
                // Volume 35 and priority 3 appear in the command, along with recvonly mode, no
                // input source, gain 0, and pcm at the wave file's 16000 Hz.
                driver.Get<NumericUpDown>("numUpDownPlayVolume").Value = 35;
                driver.Get<NumericUpDown>("numUpDownPriority").Value = 3;

                driver.Get<TextBox>("txtBoxPlayFile").Text = wave;
                driver.Connect(port);
                driver.WaitReady();
                Assert.Contains("{\"Mode\":\"recvonly\",\"Volume\":35,\"Priority\":3,\"InputSource\":\"none\",\"Gain\":0,\"PayloadType\":\"pcm\",\"SampleRate\":16000}", driver.Log);
                Assert.Contains("{\"Result\":200},Result: OK", driver.Log);

                // A new Connect, now with the mp3 file, whose rate comes from its bitrate.
                var watch = Stopwatch.StartNew();
                driver.Get<TextBox>("txtBoxPlayFile").Text = mp3;
                driver.Connect(port);
                Assert.True(FormDriver.WaitFor(() => driver.Log.Contains("Client send file finish: [" + mp3 + "]")));
                Assert.InRange(watch.ElapsedMilliseconds, 1200, 5000);
                driver.WaitReady();
                // An mp3 is announced as payload mp3 with sample rate 0.
                Assert.Contains("\"PayloadType\":\"mp3\",\"SampleRate\":0}", driver.Log);

                // The saved names count connections and carry the payload type: the pcm wave from
                // the first Connect, the mp3 from the second.
                Assert.Equal(File.ReadAllBytes(mp3), Audio.Saved(folder, "received2.mp3"));
                Assert.Equal(File.ReadAllBytes(wave), Audio.Saved(folder, "received1.pcm"));
            }
        }

        [Fact]
        public void TagsReadThroughTheFileAbstractionCanBeSaved()
        {
            // Two CustomFileAbstraction classes are tried: the one in AudioDemo_Tcp.Common, and
            // the one the unqualified name finds from the enclosing TcpDemo namespaces.
            var opens = new Func<string, TagLib.File.IFileAbstraction>[] { p => new AudioDemo_Tcp.Common.CustomFileAbstraction(p), p => new CustomFileAbstraction(p) };
            foreach (var open in opens)
            {
                string mp3 = Path.Combine(Audio.Folder(), "tone.mp3");
                File.Copy(Path.Combine("data", "tone.mp3"), mp3);
                // The title is saved through the abstraction and read back by path, so Save must
                // write through the abstraction into the real file.
                using (var file = TagLib.File.Create(open(mp3)))
                {
                    file.Tag.Title = "Tone";
                    file.Save();
                }
                using (var file = TagLib.File.Create(mp3))
                {
                    Assert.Equal("Tone", file.Tag.Title);
                }
            }
        }
    }
}
