using Windows.Win32.Foundation;

namespace Windows.Win32.Security.Cryptography.UI;

/// <summary>
/// What CryptUIDlgViewCertificate shows. dwSize must hold the struct's byte size; the field order
/// and the default sequential layout match the native record. pCertContext is a PCCERT_CONTEXT and
/// rghStores points at cStores store handles (HCERTSTORE) the dialog also searches when it builds
/// the chain. Fields left zero take the dialog's defaults.
/// </summary>
public unsafe struct CRYPTUI_VIEWCERTIFICATE_STRUCTW
{
    public uint dwSize;
    public HWND hwndParent;
    public uint dwFlags;
    public char* szTitle;
    public void* pCertContext;
    public byte** rgszPurposes;
    public uint cPurposes;
    public HANDLE hWVTStateData;
    public BOOL fpCryptProviderDataTrustedUsage;
    public uint idxSigner;
    public uint idxCert;
    public BOOL fCounterSigner;
    public uint idxCounterSigner;
    public uint cStores;
    public void** rghStores;
    public uint cPropSheetPages;
    public void* rgPropSheetPages;
    public uint nStartPage;
}
