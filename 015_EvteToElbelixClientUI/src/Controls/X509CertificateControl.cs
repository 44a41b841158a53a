using System;
using System.Security.Cryptography.X509Certificates;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Security.Cryptography.UI;

namespace EvteTo.Elbelix.Client.UI.Controls
{
   /// <summary>
   /// Shows certificates in the system certificate dialog.
   /// </summary>
   public static class X509CertificateControl
   {
      /// <summary>
      /// Shows the first certificate of the collection (the peer's own) modally over the owner
      /// window and returns when the dialog is closed. The whole collection is handed to the
      /// dialog as an extra store, so its chain follows the certificates the peer sent even when
      /// they are not installed locally.
      /// </summary>
      public static unsafe void ShowCertificateDialog(X509Certificate2Collection certificates, IntPtr owner)
      {
         void* store = PInvoke.CertOpenStore((byte*)PInvoke.CERT_STORE_PROV_MEMORY, 0, 0, 0, null);
         try
         {
            foreach (X509Certificate2 certificate in certificates)
            {
               PInvoke.CertAddCertificateContextToStore(store, (void*)certificate.Handle, PInvoke.CERT_STORE_ADD_USE_EXISTING, null);
            }

            var viewInfo = new CRYPTUI_VIEWCERTIFICATE_STRUCTW
            {
               dwSize = (uint)sizeof(CRYPTUI_VIEWCERTIFICATE_STRUCTW),
               hwndParent = (HWND)owner,
               pCertContext = (void*)certificates[0].Handle,
               cStores = store == null ? 0u : 1u,
               rghStores = &store,
            };
            BOOL propertiesChanged;
            PInvoke.CryptUIDlgViewCertificate(&viewInfo, &propertiesChanged);
         }
         finally
         {
            PInvoke.CertCloseStore(store, 0);
         }
      }
   }
}
