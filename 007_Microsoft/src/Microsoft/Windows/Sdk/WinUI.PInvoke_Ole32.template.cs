/*
 * Declares the Ole32 imports that set process-wide COM security and initialize OLE on the calling
 * thread. The span overload of CoInitializeSecurity pins the authentication services and passes
 * the span's length as cAuthSvc, so the count and the list agree.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Microsoft.Windows.Sdk
{
    public static unsafe partial class PInvoke
    {
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Ole32", ExactSpelling = true)]
        public static extern HRESULT CoInitializeSecurity(
            [Optional] void* pSecDesc,
            int cAuthSvc,
            [Optional] SOLE_AUTHENTICATION_SERVICE* asAuthSvc,
            [Optional] void* pReserved1,
            uint dwAuthnLevel,
            uint dwImpLevel,
            [Optional] void* pAuthList,
            uint dwCapabilities,
            [Optional] void* pReserved3);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("Ole32", ExactSpelling = true)]
        public static extern HRESULT OleInitialize(void* pvReserved);

        public static HRESULT CoInitializeSecurity(
            void* pSecDesc,
            Span<SOLE_AUTHENTICATION_SERVICE> asAuthSvc,
            void* pReserved1,
            uint dwAuthnLevel,
            uint dwImpLevel,
            void* pAuthList,
            uint dwCapabilities,
            void* pReserved3)
        {
            // Pinning an empty span yields a null pointer, so Length 0 sends no list. A span of
            // two services sends cAuthSvc 2 and the address of the first one. A negative count
            // cannot be expressed through this overload.
            fixed (SOLE_AUTHENTICATION_SERVICE* asAuthSvcLocal = asAuthSvc)
            {
                return CoInitializeSecurity(pSecDesc, asAuthSvc.Length, asAuthSvcLocal, pReserved1, dwAuthnLevel, dwImpLevel, pAuthList, dwCapabilities, pReserved3);
            }
        }
    }
}
