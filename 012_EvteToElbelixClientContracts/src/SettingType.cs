/*
 * Fifteen settings categories with implicit values from Desktop 0 to General 14.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public enum SettingType
    {
        Desktop,
        Application,
        Blast,
        DriveSharing,
        USB,
        Shortcuts,
        GeoSharing,
        Rtav,
        VIP,
        CallsSharing,
        MultiLaunch,
        About,
        DataSharing,
        Security,
        General
    }
}
