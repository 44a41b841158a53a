/*
 * Capability flags passed to COM security setup; EOAC_NONE asks for none of them.
 */
namespace Windows.Win32.System.Com;

public enum EOLE_AUTHENTICATION_CAPABILITIES
{
    EOAC_NONE = 0,
}
