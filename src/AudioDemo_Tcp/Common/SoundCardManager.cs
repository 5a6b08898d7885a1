using System;
using AudioDemo_Tcp.Codec;
using g711audio;
using NAudio.Wave;
using TcpDemo.Common;

namespace AudioDemo_Tcp.Common
{
    public delegate void OnSoundCardProgress(WorkModes workMode, bool isPlay, long value);
    public delegate void OnSoundCardStart(WorkModes workMode);
    public delegate void OnSoundCardFinish(WorkModes workMode);

    /// <summary>
    /// Plays what the form writes on the sound card; in wmFull it also captures the microphone,
    /// encodes it in the payload and sends it with the client.
    /// </summary>
    public class SoundCardManager
    {
        private readonly OnSoundCardProgress _onProgress;
        private readonly OnSoundCardStart _onStart;
        private readonly OnSoundCardFinish _onFinish;
        private readonly object _lock = new object();
        private bool _isRunning = false;
        private WaveOutEvent _waveOut = null;
        private BufferedWaveProvider _playBuffer = null;
        private WaveInEvent _waveIn = null;
        private G722 _g722 = null;
        private PayloadTypes _payloadType;
        private AdvanceTcpClient _client = null;

        public int Samplerate { get; private set; }
        public WorkModes WorkMode { get; private set; }

        public SoundCardManager(OnSoundCardProgress onProgress, OnSoundCardStart onStart, OnSoundCardFinish onFinish)
        {
            _onProgress = onProgress;
            _onStart = onStart;
            _onFinish = onFinish;
        }

        /// <summary>
        /// Opens the sound card at samplerate, 16-bit mono. Returns 0 when running, negative when
        /// it cannot start.
        /// </summary>
        public int Start(WorkModes workMode, PayloadTypes payloadType, int samplerate, AdvanceTcpClient client)
        {
            if (samplerate <= 0 || client == null) return -1;
            Stop();
            lock (_lock)
            {
                try
                {
                    WorkMode = workMode;
                    Samplerate = samplerate;
                    _payloadType = payloadType;
                    _client = client;
                    var format = new WaveFormat(samplerate, 16, 1);
                    _playBuffer = new BufferedWaveProvider(format) { DiscardOnBufferOverflow = true };
                    _waveOut = new WaveOutEvent();
                    _waveOut.Init(_playBuffer);
                    _waveOut.Play();
                    if (workMode == WorkModes.wmFull)
                    {
                        _g722 = new G722();
                        _waveIn = new WaveInEvent { WaveFormat = format, BufferMilliseconds = 20 };
                        _waveIn.DataAvailable += WaveIn_DataAvailable;
                        _waveIn.StartRecording();
                    }
                    _isRunning = true;
                }
                catch (Exception)
                {
                    Close();
                    return -2;
                }
            }
            _onStart?.Invoke(workMode);
            return 0;
        }

        /// <summary>
        /// Stops the sound card; does nothing when it does not run.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (!_isRunning) return;
                _isRunning = false;
                Close();
            }
            _onFinish?.Invoke(WorkMode);
        }

        private void Close()
        {
            if (_waveIn != null)
            {
                _waveIn.DataAvailable -= WaveIn_DataAvailable;
                _waveIn.StopRecording();
                _waveIn.Dispose();
                _waveIn = null;
            }
            _waveOut?.Dispose();
            _waveOut = null;
            _playBuffer = null;
        }

        /// <summary>
        /// Writes 16-bit PCM bytes into the speaker.
        /// </summary>
        public void WriteData(byte[] data, int offset, int count)
        {
            _playBuffer?.AddSamples(data, offset, count);
        }

        public void WriteData(short[] samples)
        {
            var data = new byte[samples.Length * 2];
            Buffer.BlockCopy(samples, 0, data, 0, data.Length);
            WriteData(data, 0, data.Length);
        }

        /// <summary>
        /// The level of 16-bit samples in decibels (the RMS against one step), 0 to about 90.
        /// </summary>
        public double CalcDbBase(byte[] data, int offset, int count)
        {
            double sum = 0;
            int samples = count / 2;
            for (int i = 0; i < samples; i++)
            {
                double sample = BitConverter.ToInt16(data, offset + i * 2);
                sum += sample * sample;
            }
            double rms = samples > 0 ? Math.Sqrt(sum / samples) : 0;
            return rms > 1 ? 20 * Math.Log10(rms) : 0;
        }

        /// <summary>
        /// Doubles 8 kHz samples to 16 kHz, each new sample halfway between its neighbours.
        /// </summary>
        public static void Resample8kTo16k(short[] src, out short[] dst)
        {
            dst = new short[src.Length * 2];
            for (int i = 0; i < src.Length; i++)
            {
                short next = i + 1 < src.Length ? src[i + 1] : src[i];
                dst[i * 2] = src[i];
                dst[i * 2 + 1] = (short)((src[i] + next) / 2);
            }
        }

        /// <summary>
        /// Resamples 16-bit PCM bytes from srcRate to dstRate by linear interpolation. dst is
        /// null when there is no whole sample or a rate is not positive.
        /// </summary>
        public static void ResampleData(byte[] data, int offset, int count, int srcRate, int dstRate, out short[] dst)
        {
            dst = null;
            int srcCount = count / 2;
            if (srcCount <= 0 || srcRate <= 0 || dstRate <= 0) return;
            var src = new short[srcCount];
            Buffer.BlockCopy(data, offset, src, 0, srcCount * 2);
            dst = new short[(long)srcCount * dstRate / srcRate];
            for (int i = 0; i < dst.Length; i++)
            {
                double position = (double)i * srcRate / dstRate;
                int index = (int)position;
                short next = index + 1 < srcCount ? src[index + 1] : src[index];
                dst[i] = (short)(src[index] + (next - src[index]) * (position - index));
            }
        }

        /// <summary>
        /// Encodes a microphone buffer in the payload and sends it: g711u and g711a at 8000 Hz,
        /// g722 at 16000 Hz, pcm as captured.
        /// </summary>
        private void WaveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
            AdvanceTcpClient client = _client;
            if (!_isRunning || client == null) return;
            byte[] data;
            short[] samples;
            switch (_payloadType)
            {
                case PayloadTypes.g711u:
                    ResampleData(e.Buffer, 0, e.BytesRecorded, Samplerate, 8000, out samples);
                    MuLawEncoder.MuLawEncode(samples, out data);
                    break;
                case PayloadTypes.g711a:
                    ResampleData(e.Buffer, 0, e.BytesRecorded, Samplerate, 8000, out samples);
                    ALawEncoder.ALawEncode(samples, out data);
                    break;
                case PayloadTypes.g722:
                    ResampleData(e.Buffer, 0, e.BytesRecorded, Samplerate, 16000, out samples);
                    data = _g722.Encode(samples);
                    break;
                default:
                    data = new byte[e.BytesRecorded];
                    Buffer.BlockCopy(e.Buffer, 0, data, 0, e.BytesRecorded);
                    break;
            }
            client.SendAsync(data).Done();
            _onProgress?.Invoke(WorkMode, false, (long)CalcDbBase(e.Buffer, 0, e.BytesRecorded));
        }
    }
}
