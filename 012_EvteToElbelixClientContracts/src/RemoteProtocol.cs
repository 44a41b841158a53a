/*
 * Unknown is -1, leaving Blast 0, PCoIP 1 and RDP 2; the display names are keys.
 */
using System.ComponentModel.DataAnnotations;

namespace EvteTo.Elbelix.Client.Contracts
{
    public enum RemoteProtocol
    {
        [Display(Name = "RemoteProtocol.Unknown")] Unknown = -1,
        [Display(Name = "RemoteProtocol.Blast")] Blast,
        [Display(Name = "RemoteProtocol.PCoIP")] PCoIP,
        [Display(Name = "RemoteProtocol.RDP")] RDP
    }
}
