// Stand-in for the network audio device (an IP speaker) that TcpDemo talks to. It listens on
// 127.0.0.1 at the port given, takes one connection at a time and:
// - when the first bytes are a control command (JSON), replies {"Result":200} and follows its
//   Mode: recvonly saves every byte that follows, sendonly sends the source wave file in the
//   command's payload and rate, paced in real time and looping until the peer closes, recvsend
//   does both;
// - otherwise (the "Old version" way of playing a file) saves every byte it receives.
// Usage: mono DeviceStub.exe PORT [SOURCE.wav (16-bit mono)] [OUTPUT FOLDER]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NAudio.Codecs;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Newtonsoft.Json.Linq;

namespace DeviceStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string source = args.Length > 1 ? args[1] : null;
            string outputFolder = args.Length > 2 ? args[2] : ".";
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening on {0}", listener.LocalEndpoint);
            for (int connection = 1; ; connection++)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Serve(client.GetStream(), source, Path.Combine(outputFolder, "received" + connection));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Connection {0} failed: {1}", connection, ex.Message);
                    }
                }
            }
        }

        private static void Serve(NetworkStream stream, string source, string outputName)
        {
            var first = new byte[65536];
            int count = stream.Read(first, 0, first.Length);
            if (count <= 0) return;
            string mode = null, payload = "raw";
            int start = 0, sampleRate = 0;
            int jsonSize = first[0] == '{' ? JsonSize(first, count) : 0;
            if (jsonSize > 0)
            {
                string text = Encoding.UTF8.GetString(first, 0, jsonSize);
                Console.WriteLine("Command: {0}", text);
                JObject command = JObject.Parse(text);
                mode = (string)command["Mode"];
                payload = (string)command["PayloadType"];
                sampleRate = (int?)command["SampleRate"] ?? 0;
                byte[] reply = Encoding.UTF8.GetBytes("{\"Result\":200}");
                stream.Write(reply, 0, reply.Length);
                start = jsonSize;
            }

            var done = new ManualResetEvent(false);
            Thread sender = null;
            if (mode == "sendonly" || mode == "recvsend")
            {
                byte[] audio = Encode(source, payload, sampleRate, out int bytesPerSecond);
                sender = new Thread(() => Send(stream, audio, bytesPerSecond, done));
                sender.Start();
            }

            string fileName = outputName + "." + payload;
            long received = 0;
            using (Stream file = mode == "sendonly" ? Stream.Null : File.Create(fileName))
            {
                file.Write(first, start, count - start);
                received = count - start;
                var buffer = new byte[65536];
                try
                {
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, count);
                        received += count;
                    }
                }
                catch (IOException)
                {
                }
            }
            done.Set();
            sender?.Join();
            Console.WriteLine("Received {0} bytes{1}", received, mode == "sendonly" ? "" : ", saved to " + fileName);
        }

        /// <summary>
        /// The size of the JSON object at the start, 0 when it is not complete.
        /// </summary>
        private static int JsonSize(byte[] data, int count)
        {
            int depth = 0;
            for (int i = 0; i < count; i++)
            {
                if (data[i] == '{') depth++;
                if (data[i] == '}' && --depth == 0) return i + 1;
            }
            return 0;
        }

        /// <summary>
        /// The source wave file at the payload's rate, encoded in the payload.
        /// </summary>
        private static byte[] Encode(string source, string payload, int sampleRate, out int bytesPerSecond)
        {
            int rate = payload == "g722" ? 16000 : payload == "pcm" ? sampleRate : 8000;
            short[] samples;
            using (var reader = new WaveFileReader(source))
            {
                var provider = new SampleToWaveProvider16(new WdlResamplingSampleProvider(reader.ToSampleProvider(), rate));
                var pcm = new MemoryStream();
                var buffer = new byte[rate * 2];
                int count;
                while ((count = provider.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pcm.Write(buffer, 0, count);
                }
                samples = new short[pcm.Length / 2];
                Buffer.BlockCopy(pcm.ToArray(), 0, samples, 0, samples.Length * 2);
            }

            var audio = new byte[payload == "pcm" ? samples.Length * 2 : payload == "g722" ? samples.Length / 2 : samples.Length];
            switch (payload)
            {
                case "g711u":
                    for (int i = 0; i < samples.Length; i++) audio[i] = MuLawEncoder.LinearToMuLawSample(samples[i]);
                    break;
                case "g711a":
                    for (int i = 0; i < samples.Length; i++) audio[i] = ALawEncoder.LinearToALawSample(samples[i]);
                    break;
                case "g722":
                    new G722Codec().Encode(new G722CodecState(64000, G722Flags.None), audio, samples, samples.Length);
                    break;
                default:
                    Buffer.BlockCopy(samples, 0, audio, 0, audio.Length);
                    break;
            }
            bytesPerSecond = payload == "pcm" ? rate * 2 : 8000;
            Console.WriteLine("Sending {0} ({1} bytes) in a loop as {2} at {3} Hz", source, audio.Length, payload, rate);
            return audio;
        }

        /// <summary>
        /// Sends the audio in 20 ms frames, paced in real time and looping, until done is set or
        /// the peer has gone. The first frame waits a little, so it does not share a read with
        /// the reply.
        /// </summary>
        private static void Send(NetworkStream stream, byte[] audio, int bytesPerSecond, ManualResetEvent done)
        {
            int frameSize = bytesPerSecond / 50;
            long sent = 0;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                while (!done.WaitOne((int)Math.Max(0, 100 + sent * 1000 / bytesPerSecond - watch.ElapsedMilliseconds)))
                {
                    int position = (int)(sent % audio.Length);
                    stream.Write(audio, position, Math.Min(frameSize, audio.Length - position));
                    sent += Math.Min(frameSize, audio.Length - position);
                }
            }
            catch (IOException)
            {
            }
            Console.WriteLine("Sent {0} bytes", sent);
        }
    }
}
