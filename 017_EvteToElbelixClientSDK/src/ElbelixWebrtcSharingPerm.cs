/*
 * WebRTC sharing permission where Undefined is -1, Deny 0 and Allow 1, so an unset value reads as
 * Deny, not Undefined.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixWebrtcSharingPerm
   {
      Undefined = -1,
      Deny,
      Allow
   }
}
