/*
 * Checks the audio helpers on fixed inputs: G.722 frame sizes and a tone surviving encode and
 * decode, and the resamplers' interpolation and decimation. It also checks the dB scale of the
 * level meter and reading a wave header, including a truncated one.
 */
using System;
using System.IO;
using System.Linq;
using AudioDemo_Tcp.Codec;
using AudioDemo_Tcp.Common;
using Xunit;

namespace TcpDemo.Tests
{
    public class CodecTests
    {
        [Fact]
        public void G722CarriesAToneFrameByFrame()
        {
            short[] tone = Enumerable.Range(0, 16000).Select(i => (short)(12000 * Math.Sin(2 * Math.PI * 1000 * i / 16000))).ToArray();
            var encoder = new G722();
            // G.722 keeps adaptive state from frame to frame, so the encoder and decoder are
            // separate instances that each carry their own state through the stream.
            var decoder = new G722();
            var decoded = new short[0];
            for (int frame = 0; frame < 50; frame++)
            {
                byte[] data = encoder.Encode(tone.Skip(frame * 320).Take(320).ToArray());
                // At 16 kHz, 320 samples are 20 ms. G.722's 64 kbit/s makes that 160 bytes, two
                // samples per byte.
                Assert.Equal(160, data.Length);
                short[] samples = decoder.Decode(data, 0, data.Length);
                Assert.Equal(320, samples.Length);
                decoded = decoded.Concat(samples).ToArray();
            }
            Assert.True(Audio.HasTone(decoded, 16000, 1000));
        }

        [Fact]
        public void ResamplingInterpolatesBetweenSamples()
        {
            // Each input is followed by the midpoint to the next one, and the last is repeated: 0,
            // 50, 100, (100-100)/2=0, -100, -100.
            SoundCardManager.Resample8kTo16k(new short[] { 0, 100, -100 }, out short[] doubled);
            Assert.Equal(new short[] { 0, 50, 100, 0, -100, -100 }, doubled);

            // Bytes 1..8 of the frame hold the samples 0, 100, 200, 300; the odd last byte is no sample.
            byte[] frame = new byte[] { 9 }.Concat(new short[] { 0, 100, 200, 300 }.SelectMany(BitConverter.GetBytes)).Concat(new byte[] { 9 }).ToArray();
            // Offset 1 and count 9 take four 16-bit samples and drop the odd byte. Doubling the
            // rate inserts midpoints and repeats the last sample, 32 kHz to 16 kHz keeps every
            // second sample, and equal rates copy.
            SoundCardManager.ResampleData(frame, 1, 9, 8000, 16000, out short[] up);
            Assert.Equal(new short[] { 0, 50, 100, 150, 200, 250, 300, 300 }, up);
            SoundCardManager.ResampleData(frame, 1, 9, 32000, 16000, out short[] down);
            Assert.Equal(new short[] { 0, 200 }, down);
            SoundCardManager.ResampleData(frame, 1, 8, 16000, 16000, out short[] same);
            Assert.Equal(new short[] { 0, 100, 200, 300 }, same);

            // One byte holds no whole sample, so the result is null rather than an empty array.
            SoundCardManager.ResampleData(frame, 1, 1, 8000, 16000, out short[] none);
            Assert.Null(none);
        }

        [Fact]
        public void LevelStaysOnTheBar()
        {
            var manager = new SoundCardManager(null, null, null);
            // Silence and a zero count both give 0. The later values agree with 20·log10 of the
            // amplitude: bytes 0x00,0x80 read little-endian are -32768, about 90.3, and bytes 10,0
            // are 10, giving exactly 20.
            Assert.Equal(0, manager.CalcDbBase(new byte[64], 0, 64));
            Assert.Equal(0, manager.CalcDbBase(new byte[64], 0, 0));
            byte[] loudest = Enumerable.Repeat(new byte[] { 0x00, 0x80 }, 32).SelectMany(b => b).ToArray();
            Assert.InRange(manager.CalcDbBase(loudest, 0, loudest.Length), 90, 100);
            byte[] quiet = Enumerable.Repeat(new byte[] { 10, 0 }, 32).SelectMany(b => b).ToArray();
            Assert.Equal(20, manager.CalcDbBase(quiet, 0, quiet.Length), 6);
        }

        [Fact]
        public void WaveFilePropertiesComeFromTheHeader()
        {
            string folder = Audio.Folder();
            string path = Audio.Tone(Path.Combine(folder, "tone.wav"), 22050, 440, 0.5);
            // 22050 Hz for 0.5 s is 11025 samples of 2 bytes, so 22050 data bytes. The payload
            // output comes back as the sample rate.
            Assert.Equal(0, PlayAudioFile.GetWaveFileProperties(path, out long dataSize, out int payload));
            Assert.Equal(22050, payload);
            Assert.Equal(11025 * 2, dataSize);

            string broken = Path.Combine(folder, "broken.wav");
            // Twenty bytes end before the header is complete, so a negative code is expected
            // rather than an exception.
            File.WriteAllBytes(broken, File.ReadAllBytes(path).Take(20).ToArray());
            Assert.True(PlayAudioFile.GetWaveFileProperties(broken, out dataSize, out payload) < 0);
        }
    }
}
