// Stand-in for the sound card, in place of NAudio.WinMM's WaveOutEvent and WaveInEvent, which
// need winmm.dll (Windows). On Windows the NAudio.WinMM package takes its place. The speaker
// writes what it plays, in real time, into the wave file that TCPDEMO_SPEAKER names; the
// microphone reads, in real time, the 16-bit mono wave file that TCPDEMO_MIC names, and gives
// silence where none is named or the file has ended.
using System;
using System.Diagnostics;
using System.Threading;
using NAudio.Wave.SampleProviders;

namespace NAudio.Wave
{
    public class WaveOutEvent : IDisposable
    {
        // A sound card plays behind what it is given by about this much.
        private const int LatencyMilliseconds = 300;
        private IWaveProvider _provider;
        private Thread _thread;
        private volatile bool _isPlaying;

        public void Init(IWaveProvider waveProvider)
        {
            _provider = waveProvider;
        }

        public void Play()
        {
            _isPlaying = true;
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        public void Dispose()
        {
            Stop();
            _thread?.Join();
        }

        private void Run()
        {
            string path = Environment.GetEnvironmentVariable("TCPDEMO_SPEAKER");
            WaveFormat format = _provider.WaveFormat;
            var buffer = new byte[format.AverageBytesPerSecond / 50];
            using (var writer = string.IsNullOrEmpty(path) ? null : new WaveFileWriter(path, format))
            {
                Thread.Sleep(LatencyMilliseconds);
                long played = 0;
                var watch = Stopwatch.StartNew();
                while (_isPlaying)
                {
                    int count = _provider.Read(buffer, 0, buffer.Length);
                    writer?.Write(buffer, 0, count);
                    played += count;
                    long waitTime = played * 1000 / format.AverageBytesPerSecond - watch.ElapsedMilliseconds;
                    if (waitTime > 0) Thread.Sleep((int)waitTime);
                }
            }
        }
    }

    public class WaveInEvent : IDisposable
    {
        private volatile bool _isRecording;

        public WaveFormat WaveFormat { get; set; } = new WaveFormat(8000, 16, 1);
        public int BufferMilliseconds { get; set; } = 100;
        public event EventHandler<WaveInEventArgs> DataAvailable;

        public void StartRecording()
        {
            _isRecording = true;
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void StopRecording()
        {
            _isRecording = false;
        }

        public void Dispose()
        {
            StopRecording();
        }

        private void Run()
        {
            string path = Environment.GetEnvironmentVariable("TCPDEMO_MIC");
            using (var reader = string.IsNullOrEmpty(path) ? null : new WaveFileReader(path))
            {
                IWaveProvider source = reader == null ? null
                    : new SampleToWaveProvider16(new WdlResamplingSampleProvider(reader.ToSampleProvider(), WaveFormat.SampleRate));
                int size = WaveFormat.AverageBytesPerSecond * BufferMilliseconds / 1000;
                long recorded = 0;
                var watch = Stopwatch.StartNew();
                while (_isRecording)
                {
                    var buffer = new byte[size];
                    source?.Read(buffer, 0, size);
                    DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, size));
                    recorded += size;
                    long waitTime = recorded * 1000 / WaveFormat.AverageBytesPerSecond - watch.ElapsedMilliseconds;
                    if (waitTime > 0) Thread.Sleep((int)waitTime);
                }
            }
        }
    }
}
