/*
 * Certificate modes numbered 1 to 3, so an unset value of 0 matches no member.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixCertificateMode
   {
      Secure = 1,
      Warn,
      Insecure
   }
}
