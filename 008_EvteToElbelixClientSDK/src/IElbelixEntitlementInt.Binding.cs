/*
 * Declares a two-method contract whose implementers report success or failure as a bool marshaled
 * as a single byte.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace EvteTo.Elbelix.Client.SDK;

public interface IElbelixEntitlementInt
{
    [return: MarshalAs(UnmanagedType.U1)]
    bool Launch();

    [return: MarshalAs(UnmanagedType.U1)]
    bool PreLaunch();
}
