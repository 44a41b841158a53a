/*
 * Defines a contract whose string Id and Name implementers can both read and reassign.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixRtavDeviceInfo
   {
      string Id { get; set; }
      string Name { get; set; }
   }
}
