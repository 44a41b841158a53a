/*
 * Contract for one desktop or application entitlement. It exposes identity and capability flags,
 * launch settings a caller can read or change, and actions such as Launch, PreLaunch and
 * CreateShortcuts. Every bool member marks its getter return and setter parameter with MarshalAs
 * U1, so the value crosses interop as a single byte; any new bool member needs the same attribute.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixEntitlement
   {
      string Name { get; }
      string Id { get; }
      bool IsDesktop { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsApplication { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsApplicationSession { [return: MarshalAs(UnmanagedType.U1)] get; }
      /// <summary>
      /// BrokerUrl, DSpecToken and SamlArtifact have only setters, so values can be supplied but
      /// not read back through this interface, and the last two take SecureString.
      /// </summary>
      string BrokerUrl { set; }
      SecureString DSpecToken { set; }
      SecureString SamlArtifact { set; }
      bool HasRemotableAssests { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool CanPreLaunch { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool CanLogoff { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool CanReset { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool CanRestart { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsShadow { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsPrelaunch { [return: MarshalAs(UnmanagedType.U1)] get; }
      bool IsMultiLaunchMode { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      ElbelixProtocol DefaultProtocol { get; }
      ElbelixProtocol PreferredProtocol { get; set; }
      ElbelixProtocol[] SupportedProtocols { get; }
      ElbelixDesktopLayout DesktopLayout { get; set; }
      ElbelixSize CustomSize { get; set; }
      IList<int> Monitors { get; set; }
      bool IsFavorite { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool AutoConnectUSBOnStartup { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      bool AutoConnectUSBOnInsert { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
      ElbelixSize RemoteResolution { get; set; }
      int RemoteSystemDPI { get; set; }
      ElbelixAppMultiSessionMode AppMultiSessionMode { get; }

      string OriginId { get; }

      /// <summary>
      /// Redirect URLs are handled as a set of three calls: AddRedirectUrl adds one,
      /// GetRedirectUrls returns them as an array and ClearRedirectUrls empties them.
      /// </summary>
      void AddRedirectUrl(string url);
      string[] GetRedirectUrls();
      void ClearRedirectUrls();
      void SetFilePathList(string[] filePaths);
      void SetAppCommandLine(string appCmdLine);

      /// <summary>
      /// Launch and PreLaunch each report their result as a bool marshalled in one byte.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)] bool Launch();
      [return: MarshalAs(UnmanagedType.U1)] bool PreLaunch();

      string GetAppPreferredIcon();
      string GetJumpListIconWithPath();

      [return: MarshalAs(UnmanagedType.U1)]
      bool CreateShortcuts(ElbelixShortcutLocation locations);
   }
}
