namespace Windows.Win32.System.SystemInformation;

/// <summary>
/// The Physical names ignore cluster virtual names and return the local computer's own; the
/// numbering is consecutive and ComputerNameMax only marks the end.
/// </summary>
public enum COMPUTER_NAME_FORMAT
{
    ComputerNameNetBIOS = 0,
    ComputerNameDnsHostname = 1,
    ComputerNameDnsDomain = 2,
    ComputerNameDnsFullyQualified = 3,
    ComputerNamePhysicalNetBIOS = 4,
    ComputerNamePhysicalDnsHostname = 5,
    ComputerNamePhysicalDnsDomain = 6,
    ComputerNamePhysicalDnsFullyQualified = 7,
    ComputerNameMax = 8,
}
