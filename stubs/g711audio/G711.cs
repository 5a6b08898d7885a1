// Stand-in for the g711audio library, which no package registry serves: the members that
// TcpDemo calls, handing on to NAudio.Core's G.711 tables.
using NAudio.Codecs;

namespace g711audio
{
    public static class MuLawDecoder
    {
        public static void MuLawDecode(byte[] data, int offset, int count, out short[] decoded)
        {
            decoded = new short[count];
            for (int i = 0; i < count; i++)
            {
                decoded[i] = NAudio.Codecs.MuLawDecoder.MuLawToLinearSample(data[offset + i]);
            }
        }
    }

    public static class ALawDecoder
    {
        public static void ALawDecode(byte[] data, int offset, int count, out short[] decoded)
        {
            decoded = new short[count];
            for (int i = 0; i < count; i++)
            {
                decoded[i] = NAudio.Codecs.ALawDecoder.ALawToLinearSample(data[offset + i]);
            }
        }
    }

    public static class MuLawEncoder
    {
        public static void MuLawEncode(short[] data, out byte[] encoded)
        {
            encoded = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                encoded[i] = NAudio.Codecs.MuLawEncoder.LinearToMuLawSample(data[i]);
            }
        }
    }

    public static class ALawEncoder
    {
        public static void ALawEncode(short[] data, out byte[] encoded)
        {
            encoded = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                encoded[i] = NAudio.Codecs.ALawEncoder.LinearToALawSample(data[i]);
            }
        }
    }
}
