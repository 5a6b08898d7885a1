/*
 * Wraps NAudio's G.722 codec at 64000 bit/s in both directions. Each direction keeps its own codec
 * state across calls, so the frames of one stream must pass through the same instance, in order.
 * Decode copies the slice, allows two samples per byte and trims to what the codec returns. Encode
 * allows one byte per two samples and trims the same way.
 */
using System;
using NAudio.Codecs;

namespace AudioDemo_Tcp.Codec
{
    /// <summary>
    /// G.722 at 64 kbit/s: one byte carries two 16 kHz samples. Each direction keeps its own
    /// state from frame to frame.
    /// </summary>
    public class G722
    {
        private readonly G722Codec _codec = new G722Codec();
        private readonly G722CodecState _decodeState = new G722CodecState(64000, G722Flags.None);
        private readonly G722CodecState _encodeState = new G722CodecState(64000, G722Flags.None);

        public short[] Decode(byte[] data, int offset, int count)
        {
            var input = new byte[count];
            Array.Copy(data, offset, input, 0, count);
            var samples = new short[count * 2];
            int decoded = _codec.Decode(_decodeState, samples, input, count);
            Array.Resize(ref samples, decoded);
            return samples;
        }

        public byte[] Encode(short[] samples)
        {
            // Integer halving: 320 samples give a 160-byte buffer.
            var data = new byte[samples.Length / 2];
            int encoded = _codec.Encode(_encodeState, data, samples, samples.Length);
            Array.Resize(ref data, encoded);
            return data;
        }
    }
}
