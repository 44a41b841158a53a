/*
 * Holds small data objects handed out through the SDK's IElbelix* interfaces: printer entries with
 * a name and default and selected flags, Rtav device entries as an id and a name, and installation
 * status. The printer and device types take every value in their constructors and stay settable
 * afterwards. ElbelixInstallationInfo exposes only getters.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;
using NativeTypes;

namespace EvteTo.Elbelix.Client.SDK
{
    internal class ElbelixPrinterInfo : IElbelixPrinterInfo
    {
        private string mName;
        private bool mIsDefault;
        private bool mIsSelected;

        /// <summary>
        /// MarshalAs U1 marks each bool as a one-byte value for interop. In a managed call the
        /// flags are simply stored as given.
        /// </summary>
        public ElbelixPrinterInfo(string name, [MarshalAs(UnmanagedType.U1)] bool isDefault, [MarshalAs(UnmanagedType.U1)] bool isSelected)
        {
            mName = name;
            mIsDefault = isDefault;
            mIsSelected = isSelected;
        }

        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public virtual bool IsDefault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mIsDefault;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                mIsDefault = value;
            }
        }

        public virtual bool IsSelected
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mIsSelected;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                mIsSelected = value;
            }
        }
    }

    /// <summary>
    /// Pairs an id with a display name. Neither value is checked, so null or repeated ids are kept
    /// as given.
    /// </summary>
    internal class ElbelixRtavDeviceInfo : IElbelixRtavDeviceInfo
    {
        private string mId;
        private string mName;

        public ElbelixRtavDeviceInfo(string id, string name)
        {
            mId = id;
            mName = name;
        }

        public virtual string Id
        {
            get
            {
                return mId;
            }
            set
            {
                mId = value;
            }
        }

        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }
    }

    internal partial class ElbelixInstallationInfo : IElbelixInstallationInfo
    {
        /// <summary>
        /// new bool() is false, so UpToDate reports false until the field is set.
        /// </summary>
        private bool mUpToDate = new bool();
        private string mId;
        private string mInstalledVersion;

        public virtual bool UpToDate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return mUpToDate;
            }
        }

        public virtual string Id
        {
            get
            {
                return mId;
            }
        }

        public virtual string InstalledVersion
        {
            get
            {
                return mInstalledVersion;
            }
        }
    }
}
