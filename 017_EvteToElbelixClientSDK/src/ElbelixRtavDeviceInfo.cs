using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    public class ElbelixRtavDeviceInfo : IElbelixRtavDeviceInfo
    {
        private string mId;
        private string mName;

        public unsafe ElbelixRtavDeviceInfo(RtavDeviceInfo* rtavDeviceInfo)
        {
            sbyte* value = (sbyte*) rtavDeviceInfo;

            if (*(uint*) ((byte*) rtavDeviceInfo + 20) >= 16)
            {
                value = (sbyte*) *(int*) rtavDeviceInfo;
            }

            ManagedString idString = new ManagedString(value);
            mId = idString.UTF8();

            std.NativeStringBuffer* nameBuffer = (std.NativeStringBuffer*) ((byte*) rtavDeviceInfo + 24);
            sbyte* value2 = (sbyte*) nameBuffer;
            if (*(uint*) ((byte*) nameBuffer + 20) >= 16)
            {
                value2 = (sbyte*) *(int*) nameBuffer;
            }

            ManagedString nameString = new ManagedString(value2);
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
