namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Native client services; MainWindowHandle, AllowDataSharing and the two certificate modes can
   /// only be written.
   /// </summary>
   public interface IClientService {
      nint MainWindowHandle { set; }

      bool Initialize();
      void Uninitialize();

      /// <summary>
      /// Product build version.
      /// </summary>
      string ProductBuild { get; }

      /// <summary>
      /// Product market version.
      /// </summary>
      string MarketVersion { get; }

      /// <summary>
      /// Help documentation URL.
      /// </summary>
      string HelpURL { get; }

      /// <summary>
      /// Elbelix Copyright.
      /// </summary>
      string CopyrightYears { get; }

      /// <summary>
      /// Allow Data Sharing.
      /// </summary>
      bool AllowDataSharing { set; }

      /// <summary>
      /// Parametric API state
      /// </summary>
      /// <returns></returns>
      bool LaunchedByPartnerAPI { get; }
      string Domain { get; }
      string HostName { get; }
      string IpAddress { get; }
      string MacAddress { get; }

      /// <summary>
      /// Gets or sets a value indicating whether [no evteto addins].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [no evteto addins]; otherwise, <c>false</c>.
      /// </value>
      bool NoEvteToAddins { get; set; }

      /// <summary>
      /// Hardware video decode abilities reported by this client machine.
      /// </summary>
      bool HardwareSupportsHEVC { get; }

      bool HardwareSupportsHEVCYUV444 { get; }

      bool HardwareSupportsHEVCHDR { get; }

      bool HardwareSupportsAV1 { get; }

      /// <summary>
      /// CertificateMode covers broker certificate checks, while ProtocolCertificateMode covers the
      /// display protocol connection.
      /// </summary>
      CertificateVerifyMode CertificateMode { set; }

      ProtocolConnectionCertCheckMode ProtocolCertificateMode { set; }

      /// <summary>
      /// Gets a value indicating whether [enable FIPS mode].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [enable FIPS mode]; otherwise, <c>false</c>.
      /// </value>
      bool EnableFIPSMode { get; }


      /// <summary>
      /// Gets the beltano service status.
      /// </summary>
      /// <value>
      /// The beltano service status.
      /// </value>
      BeltanoServiceStatus BeltanoServiceStatus { get; }

      /// <summary>
      /// Gets or sets a value indicating whether [beltano service enabled].
      /// </summary>
      /// <value>
      /// <c>true</c> if [beltano service enabled]; otherwise, <c>false</c>.
      /// </value>
      bool BeltanoServiceEnabled { get; set; }

      /// <summary>
      /// Gets a value indicating whether [beltano myself protected].
      /// </summary>
      /// <value>
      /// <c>true</c> if [beltano myself protected]; otherwise, <c>false</c>.
      /// </value>
      bool BeltanoMyselfProtected { get; }

      /// <summary>
      /// Gets a value indicating whether [beltano supported].
      /// </summary>
      /// <value>
      /// <c>true</c> if [beltano supported]; otherwise, <c>false</c>.
      /// </value>
      bool BeltanoSupported { get; }

      bool IsLocalIMEEnabledInEndPoint { get; }
   }
}
