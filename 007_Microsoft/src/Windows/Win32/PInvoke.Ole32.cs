using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.System.Com;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// Can succeed only once per process, before any interface is marshaled; cAuthSvc -1 with a
    /// null asAuthSvc lets COM choose the authentication services. pReserved1 and pReserved3 must
    /// be null.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Ole32", ExactSpelling = true)]
    public static extern HRESULT CoInitializeSecurity(
        [Optional] SECURITY_DESCRIPTOR* pSecDesc,
        int cAuthSvc,
        [Optional] SOLE_AUTHENTICATION_SERVICE* asAuthSvc,
        [Optional] void* pReserved1,
        RPC_C_AUTHN_LEVEL dwAuthnLevel,
        RPC_C_IMP_LEVEL dwImpLevel,
        [Optional] void* pAuthList,
        EOLE_AUTHENTICATION_CAPABILITIES dwCapabilities,
        [Optional] void* pReserved3);

    /// <summary>
    /// pvReserved must be null. S_FALSE (1) means OLE was already initialized on this thread; every
    /// successful call needs a matching OleUninitialize.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Ole32", ExactSpelling = true)]
    public static extern HRESULT OleInitialize([Optional] void* pvReserved);
}
