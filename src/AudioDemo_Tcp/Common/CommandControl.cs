/*
 * Holds one control command's seven settings and the device's reply. The public setters let a JSON
 * serializer fill and read them, and the string converter on each enum writes its members as
 * names. The constructor and Edit assign every field in one call, so one command object can be
 * changed in place and sent again.
 */
namespace AudioDemo_Tcp.Common
{
    /// <summary>
    /// The control command that the client sends to the device as JSON.
    /// </summary>
    public class CommandControl
    {
        public ControlModes Mode { get; set; }
        public int Volume { get; set; }
        public int Priority { get; set; }
        public InputSources InputSource { get; set; }
        public byte Gain { get; set; }
        public PayloadTypes PayloadType { get; set; }
        public int SampleRate { get; set; }

        public CommandControl(ControlModes mode, int volume, int priority, InputSources inputSource, byte gain, PayloadTypes payloadType, int sampleRate)
        {
            // Delegating to Edit keeps construction and later changes setting the same fields in
            // the same way.
            Edit(mode, volume, priority, inputSource, gain, payloadType, sampleRate);
        }

        public void Edit(ControlModes mode, int volume, int priority, InputSources inputSource, byte gain, PayloadTypes payloadType, int sampleRate)
        {
            Mode = mode;
            Volume = volume;
            Priority = priority;
            InputSource = inputSource;
            Gain = gain;
            PayloadType = payloadType;
            SampleRate = sampleRate;
        }
    }

    /// <summary>
    /// The device's status reply to a control command.
    /// </summary>
    public class CommandStatus
    {
        public int Result { get; set; }
    }
}
