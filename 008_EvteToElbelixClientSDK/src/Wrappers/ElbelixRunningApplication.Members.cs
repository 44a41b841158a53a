/*
 * The IElbelixRunningApplication members that ElbelixRunningApplication.cs leaves out: each reads
 * the application pointer from the handle and converts one native string.
 */
using System;

namespace EvteTo.Elbelix.Client.SDK {
  partial class ElbelixRunningApplication {
    public virtual unsafe string Name {
      get {
        var name = new ManagedString(Interop.RunningApplication_GetName(mRunningApp.op_MemberSelection())).UTF8();

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return name;
      }
    }

    public virtual unsafe string Icon {
      get {
        var icon = new ManagedString(Interop.RunningApplication_GetIcon(mRunningApp.op_MemberSelection())).UTF8();

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return icon;
      }
    }
  }
}
