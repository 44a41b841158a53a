/*
 * Declares the COM security settings: authentication and impersonation levels, plus one
 * authentication service entry pairing service IDs with a principal name and result.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

public enum RPC_C_AUTHN_LEVEL : uint
{
    /// <summary>
    /// Zero leaves the choice to COM; the other values rise from no authentication to full packet
    /// privacy.
    /// </summary>
    RPC_C_AUTHN_LEVEL_DEFAULT = 0u,
    RPC_C_AUTHN_LEVEL_NONE = 1u,
    RPC_C_AUTHN_LEVEL_CONNECT = 2u,
    RPC_C_AUTHN_LEVEL_CALL = 3u,
    RPC_C_AUTHN_LEVEL_PKT = 4u,
    RPC_C_AUTHN_LEVEL_PKT_INTEGRITY = 5u,
    RPC_C_AUTHN_LEVEL_PKT_PRIVACY = 6u,
}

public enum RPC_C_IMP_LEVEL : uint
{
    RPC_C_IMP_LEVEL_DEFAULT = 0u,
    RPC_C_IMP_LEVEL_ANONYMOUS = 1u,
    RPC_C_IMP_LEVEL_IDENTIFY = 2u,
    RPC_C_IMP_LEVEL_IMPERSONATE = 3u,
    RPC_C_IMP_LEVEL_DELEGATE = 4u,
}

public struct SOLE_AUTHENTICATION_SERVICE
{
    public uint dwAuthnSvc;

    public uint dwAuthzSvc;

    public PWSTR pPrincipalName;

    public HRESULT hr;
}
