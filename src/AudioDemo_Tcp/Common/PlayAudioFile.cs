using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NAudio.Wave;
using TcpDemo.Common;

namespace AudioDemo_Tcp.Common
{
    public delegate void OnPlayFileProgress(long bytesSent);
    public delegate void OnPlayFileStart(string fileName, long fileSize);
    public delegate void OnPlayFileFinish(AdvanceTcpClient client, PlayFinishFlags finishFlag, string fileName);

    /// <summary>
    /// Sends an audio file over the client on a thread of its own, at the file's play rate.
    /// </summary>
    public class PlayAudioFile
    {
        private readonly OnPlayFileProgress _onProgress;
        private readonly OnPlayFileStart _onStart;
        private readonly OnPlayFileFinish _onFinish;
        private CancellationTokenSource _cancelTokenSource = null;

        public PlayAudioFile(OnPlayFileProgress onProgress, OnPlayFileStart onStart, OnPlayFileFinish onFinish)
        {
            _onProgress = onProgress;
            _onStart = onStart;
            _onFinish = onFinish;
        }

        /// <summary>
        /// Reads a wave file's header. payload is its sample rate and dataSize the size of its
        /// sample data; the result is negative when the file is no readable wave file.
        /// </summary>
        public static int GetWaveFileProperties(string path, out long dataSize, out int payload)
        {
            dataSize = 0;
            payload = 0;
            try
            {
                using (var reader = new WaveFileReader(path))
                {
                    dataSize = reader.Length;
                    payload = reader.WaveFormat.SampleRate;
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// The bytes a second at which the file plays: a wave file's byte rate, else the bitrate
        /// that TagLib reads. 0 when neither can be read.
        /// </summary>
        private static int GetPlayRate(string fileName)
        {
            try
            {
                using (var reader = new WaveFileReader(fileName))
                {
                    return reader.WaveFormat.AverageBytesPerSecond;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                using (var file = TagLib.File.Create(new CustomFileAbstraction(fileName)))
                {
                    return file.Properties.AudioBitrate * 1000 / 8;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Starts sending the file and returns at once: 0 when started, negative when it cannot
        /// start.
        /// </summary>
        public int StartPlay(string fileName, AdvanceTcpClient client)
        {
            if (client == null || !File.Exists(fileName)) return -1;
            int bytesPerSecond = GetPlayRate(fileName);
            if (bytesPerSecond <= 0) return -2;

            StopPlay();
            _cancelTokenSource = new CancellationTokenSource();
            var token = _cancelTokenSource.Token;
            var thread = new Thread(() => Play(fileName, bytesPerSecond, client, token));
            thread.IsBackground = true;
            thread.Start();
            return 0;
        }

        /// <summary>
        /// Asks a running send to stop and returns without waiting for it.
        /// </summary>
        public void StopPlay()
        {
            _cancelTokenSource?.Cancel();
        }

        private void Play(string fileName, int bytesPerSecond, AdvanceTcpClient client, CancellationToken token)
        {
            var finishFlag = PlayFinishFlags.pffInterrupted;
            try
            {
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    _onStart?.Invoke(fileName, stream.Length);
                    // A tenth of a second at a time; each is sent when it is due at the play rate.
                    int chunkSize = Math.Max(bytesPerSecond / 10, 1);
                    long sent = 0;
                    var watch = Stopwatch.StartNew();
                    while (!token.IsCancellationRequested)
                    {
                        var chunk = new byte[chunkSize];
                        int count = stream.Read(chunk, 0, chunkSize);
                        if (count <= 0)
                        {
                            finishFlag = PlayFinishFlags.pffFile;
                            break;
                        }
                        client.SendAsync(chunk, 0, count).Wait();
                        sent += count;
                        _onProgress?.Invoke(sent);
                        long waitTime = sent * 1000 / bytesPerSecond - watch.ElapsedMilliseconds;
                        if (waitTime > 0)
                        {
                            token.WaitHandle.WaitOne((int)waitTime);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The file or the link failed: the send ends as interrupted.
            }
            _onFinish?.Invoke(client, finishFlag, fileName);
        }
    }
}
