using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace AudioDemo_Tcp.Common
{
    public enum OperateTypes
    {
        otPlayFile,
        otIntercom,
        otRecord
    }

    /// <summary>
    /// The device's side of the stream: recvonly plays what the client sends, sendonly sends
    /// audio to the client, recvsend does both.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ControlModes
    {
        recvonly,
        sendonly,
        recvsend
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum InputSources
    {
        none,
        mic,
        linein,
        mix
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum PayloadTypes
    {
        pcm,
        g711u,
        g711a,
        g722,
        mp3
    }

    /// <summary>
    /// wmFull plays and captures (intercom), wmPlayOnly only plays (record).
    /// </summary>
    public enum WorkModes
    {
        wmFull,
        wmPlayOnly
    }

    public enum PlayFinishFlags
    {
        pffFile,
        pffInterrupted
    }
}
