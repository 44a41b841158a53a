/*
 * Mirrors the native ACL header and the absolute-form security descriptor; the descriptor reaches
 * its access lists through raw pointers, so it needs unsafe code.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Security;

public struct ACL
{
    public byte AclRevision;

    public byte Sbz1;

    public ushort AclSize;

    public ushort AceCount;

    public ushort Sbz2;
}

public struct SECURITY_DESCRIPTOR
{
    public byte Revision;

    public byte Sbz1;

    public ushort Control;

    public PSID Owner;

    public PSID Group;

    public unsafe ACL* Sacl;

    public unsafe ACL* Dacl;
}
