using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixBeltanoServiceStatusExtension
    {
        public static BeltanoServiceStatus ToBeltanoServiceStatus(this ElbelixBeltanoServiceStatus status)
        {
            return status switch
            {
                ElbelixBeltanoServiceStatus.DISABLED => BeltanoServiceStatus.Disabled,
                ElbelixBeltanoServiceStatus.HTTPINITIAL => BeltanoServiceStatus.HttpInitial,
                ElbelixBeltanoServiceStatus.HTTPHANDSHAKE => BeltanoServiceStatus.HttpHandshake,
                ElbelixBeltanoServiceStatus.HTTPPROCESS => BeltanoServiceStatus.HttpProcess,
                ElbelixBeltanoServiceStatus.HTTPEND => BeltanoServiceStatus.HttpEnd,
                ElbelixBeltanoServiceStatus.USBEVENT => BeltanoServiceStatus.UsbEvent,
                ElbelixBeltanoServiceStatus.RUNNING => BeltanoServiceStatus.Running,
                ElbelixBeltanoServiceStatus.STOPPED => BeltanoServiceStatus.Stopped,
                _ => BeltanoServiceStatus.Disabled
            };
        }
    }
}
