/*
 * Builds a device record with an id and a name, either from two managed strings or by reading two
 * text fields out of a native RtavDeviceInfo block, converting each with ManagedString.UTF8.
 */
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    public class ElbelixRtavDeviceInfo : IElbelixRtavDeviceInfo
    {
        private string mId;
        private string mName;

        public unsafe ElbelixRtavDeviceInfo(RtavDeviceInfo* rtavDeviceInfo)
        {
            // The id text is first assumed to start at the block's own address.
            sbyte* idText = (sbyte*) rtavDeviceInfo;

            // When the 32-bit value at byte 20 is 16 or more, the block's first word is read as a
            // pointer to the text instead. For example, 15 keeps the text at the block itself.
            if (*(uint*) ((byte*) rtavDeviceInfo + 20) >= 16)
            {
                idText = (sbyte*) *(int*) rtavDeviceInfo;
            }

            ManagedString idString = new ManagedString(idText);
            mId = idString.UTF8();

            // The name field starts 24 bytes in and follows the same rule, so its test value sits
            // at byte 44 of the block.
            std.NativeStringBuffer* nameBuffer = (std.NativeStringBuffer*) ((byte*) rtavDeviceInfo + 24);
            sbyte* nameText = (sbyte*) nameBuffer;
            if (*(uint*) ((byte*) nameBuffer + 20) >= 16)
            {
                nameText = (sbyte*) *(int*) nameBuffer;
            }

            ManagedString nameString = new ManagedString(nameText);
            mName = nameString.UTF8();
        }

        public ElbelixRtavDeviceInfo(string id, string name)
        {
            mId = id;
            mName = name;
        }

        public virtual string Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public virtual string Name
        {
            get { return mName; }
            set { mName = value; }
        }
    }
}
