/*
 * Declares a sealed marker attribute with no members.
 */
using System;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public sealed class NavigatedToSupportedAttribute : Attribute
    {
    }
}
