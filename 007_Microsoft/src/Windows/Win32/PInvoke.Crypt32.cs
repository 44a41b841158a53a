using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// lpszStoreProvider value of a store kept in memory only; it is freed by CertCloseStore.
    /// </summary>
    public const int CERT_STORE_PROV_MEMORY = 2;

    /// <summary>
    /// dwAddDisposition that keeps a certificate already in the store instead of adding a copy.
    /// </summary>
    public const uint CERT_STORE_ADD_USE_EXISTING = 2u;

    /// <summary>
    /// lpszStoreProvider is either a provider name or a small number such as
    /// CERT_STORE_PROV_MEMORY cast to a pointer. Returns the store handle (HCERTSTORE), null on
    /// failure.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Crypt32", ExactSpelling = true, SetLastError = true)]
    public static extern void* CertOpenStore(byte* lpszStoreProvider, uint dwEncodingType, nuint hCryptProv, uint dwFlags, [Optional] void* pvPara);

    /// <summary>
    /// pCertContext is a PCCERT_CONTEXT, such as X509Certificate.Handle; the store adds its own
    /// reference. ppStoreContext may be null when the added context is not needed.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Crypt32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL CertAddCertificateContextToStore([Optional] void* hCertStore, void* pCertContext, uint dwAddDisposition, [Optional] void** ppStoreContext);

    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("Crypt32", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL CertCloseStore([Optional] void* hCertStore, uint dwFlags);
}
