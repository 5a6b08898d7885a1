using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TcpDemo.Tests
{
    /// <summary>
    /// The main window, shown, driven through its own controls; waits pump its messages.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public readonly FrmMain Form = new FrmMain();

        static FormDriver()
        {
            // The test itself holds a pool thread while it pumps the form's messages, which the
            // program's main thread does not; the client's receive loop holds another.
            ThreadPool.SetMinThreads(8, 8);
        }

        public FormDriver()
        {
            Form.Show();
            Assert.True(WaitFor(() => Get<ComboBox>("cmbBoxRecordSamplerate").Items.Count == 4));
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        public string Log => string.Join("\n", Get<ListBox>("ListBoxStatus").Items.Cast<object>());

        public void Connect(int port)
        {
            Get<TextBox>("txtBoxServerIp").Text = "127.0.0.1";
            Get<NumericUpDown>("numUpDownServerPort").Value = port;
            Get<Button>("btnConnect").PerformClick();
        }

        /// <summary>
        /// Waits for the link to close and the form to be ready for a new Connect.
        /// </summary>
        public void WaitReady()
        {
            Assert.True(WaitFor(() => Log.Contains("has disconnected.") && Get<Button>("btnConnect").Enabled && !Get<Button>("btnDisconnect").Enabled), Log);
        }

        /// <summary>
        /// Runs open, answers the modal window that it shows with answer, and returns the texts
        /// that the window held.
        /// </summary>
        public List<string> AnswerDialog(Action open, Action<Form> answer)
        {
            var texts = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Visible).ToList())
                {
                    timer.Stop();
                    texts.AddRange(dialog.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(dialog)));
                    answer(dialog);
                }
            };
            timer.Start();
            open();
            timer.Stop();
            return texts;
        }

        public static bool WaitFor(Func<bool> done, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > milliseconds) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }

    internal static class Audio
    {
        public static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tcpdemo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts the device stand-in on a free port of 127.0.0.1, saving into folder.
        /// </summary>
        public static int StartDevice(string source, string folder)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new Thread(() => DeviceStub.Program.Main(new[] { port.ToString(), source, folder })) { IsBackground = true }.Start();
            Thread.Sleep(300);
            return port;
        }

        /// <summary>
        /// What the device stand-in saved into name, once it has closed the file.
        /// </summary>
        public static byte[] Saved(string folder, string name)
        {
            byte[] data = null;
            FormDriver.WaitFor(() =>
            {
                try
                {
                    data = File.ReadAllBytes(Path.Combine(folder, name));
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            });
            return data;
        }

        public static string Tone(string path, int rate, double frequency, double seconds)
        {
            using (var writer = new WaveFileWriter(path, new WaveFormat(rate, 16, 1)))
            {
                for (int i = 0; i < rate * seconds; i++)
                {
                    writer.WriteSample((float)(0.5 * Math.Sin(2 * Math.PI * frequency * i / rate)));
                }
            }
            return path;
        }

        public static short[] Samples(byte[] data)
        {
            var samples = new short[data.Length / 2];
            Buffer.BlockCopy(data, 0, samples, 0, samples.Length * 2);
            return samples;
        }

        public static short[] ReadWave(string path, out int rate)
        {
            using (var reader = new WaveFileReader(path))
            {
                rate = reader.WaveFormat.SampleRate;
                var data = new byte[reader.Length];
                reader.Read(data, 0, data.Length);
                return Samples(data);
            }
        }

        /// <summary>
        /// True when more than half a second is loud and frequency stands out there over the
        /// half-octaves beside it.
        /// </summary>
        public static bool HasTone(short[] samples, int rate, double frequency)
        {
            int first = Array.FindIndex(samples, s => Math.Abs((int)s) > 1000);
            int last = Array.FindLastIndex(samples, s => Math.Abs((int)s) > 1000);
            short[] loud = samples.Skip(first).Take(last - first).ToArray();
            return first >= 0 && loud.Length > rate / 2
                && Power(loud, rate, frequency) > 10 * Power(loud, rate, frequency * 1.4)
                && Power(loud, rate, frequency) > 10 * Power(loud, rate, frequency / 1.4);
        }

        private static double Power(short[] samples, int rate, double frequency)
        {
            double re = 0, im = 0;
            for (int i = 0; i < samples.Length; i++)
            {
                re += samples[i] * Math.Cos(2 * Math.PI * frequency * i / rate);
                im += samples[i] * Math.Sin(2 * Math.PI * frequency * i / rate);
            }
            return re * re + im * im;
        }
    }
}
