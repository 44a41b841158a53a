/*
 * Marks an Options property as a parameter read from a URI launch under the given name; names,
 * descriptions and flags come from OptionAttribute.
 */
namespace EvteTo.Elbelix.Client.Parametric
{
   class UriOptionAttribute : OptionAttribute
   {
      public UriOptionAttribute(string name) : base(name)
      {
      }
   }
}
