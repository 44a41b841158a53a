/*
 * Describes one authentication request: its ElbelixAuthType, an error string, two flags marshalled
 * as single bytes, and its parameters.
 */
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixAuthentication
   {
      ElbelixAuthType AuthType { get; }
      string Error { get; }
      bool IsReAuthentication { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool HasPartnerAppCredential { [return: MarshalAs(UnmanagedType.U1)] get; }
      ElbelixAuthenticationParameters Parameters { get; }
   }
}
