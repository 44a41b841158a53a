/*
 * Lists the states of the self-update flow, from checking for an update through download,
 * verification and extraction to waiting for install, with separate failure states for checking
 * and downloading.
 */
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.SdkExtensions;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using System.Windows;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   /// <summary>
   /// States of the auto-update process.
   /// </summary>
   internal enum AutoUpdateState
   {
      /// <summary>
      /// First member, so a default AutoUpdateState value is None.
      /// </summary>
      None,
      UrlUnsecure,
      CheckingUpdate,
      CheckingFailed,
      NoNewVersion,
      WaitForDownload,
      Downloading,
      Verifying,
      Extracting,
      DownloadFailed,
      WaitForInstall
   }
}
