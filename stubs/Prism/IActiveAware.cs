// Stand-in for the unserved Prism library: only the members that this project calls.
using System;

namespace Prism
{
    /// <summary>
    /// Implemented by views or view models that want to know when their region activates them.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
