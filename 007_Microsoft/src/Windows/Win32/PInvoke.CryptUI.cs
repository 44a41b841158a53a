using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Security.Cryptography.UI;

namespace Windows.Win32;

public static unsafe partial class PInvoke
{
    /// <summary>
    /// Shows the system certificate dialog modally over pCertViewInfo->hwndParent and returns when
    /// the user closes it; pfPropertiesChanged tells whether the user edited the certificate's
    /// properties.
    /// </summary>
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [DllImport("CryptUI", EntryPoint = "CryptUIDlgViewCertificateW", ExactSpelling = true, SetLastError = true)]
    public static extern BOOL CryptUIDlgViewCertificate(CRYPTUI_VIEWCERTIFICATE_STRUCTW* pCertViewInfo, BOOL* pfPropertiesChanged);
}
