/*
 * String keys, each starting with "@", that name authentication parameters such as user, password,
 * domain, PIN and label fields. These are const fields, so their values are copied into every
 * assembly that references them when it is compiled, and changing a value means rebuilding those
 * callers. The literals differ in casing, for instance "@userreadonly", "@hideDomainList" and
 * "@SecurIdPasscodeAuthType", so any match must use the exact text.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public static class ElbelixAuthParamNames
   {
      public const string Screen = "@screen";
      public const string Error = "@error";
      public const string User = "@user";
      public const string UserReadonly = "@userreadonly";
      public const string Password = "@password";
      public const string Domain = "@domain";
      public const string Domains = "@domains";
      public const string HideDomainList = "@hideDomainList";
      public const string Disclaimer = "@disclaimer";
      public const string NewPin = "@newPin";
      public const string NewPinReadOnly = "@newPinReadOnly";
      public const string AnonymousAccount = "@anonymousAccount";
      public const string AnonymousAccounts = "@anonymousAccounts";
      public const string AnonymousDefaultAccount = "@anonymousDefaultAccount";
      public const string AuthHeader = "@authHeader";
      public const string UsernameLabel = "@usernameLabel";
      public const string PasscodeLabel = "@passcodeLabel";
      public const string UsernameHintEnabled = "@usernameHintEnabled";
      public const string PinBlocked = "@pinBlocked";
      public const string SecurIdPasscodeAuthType = "@SecurIdPasscodeAuthType";
   }
}
