/*
 * Holds managed state for native callbacks. Each of the three callback holders pairs a
 * SecurityToken with an event delegate of ElbelixClient, ElbelixSession or ElbelixServer. Each one
 * exposes the delegate as a native function pointer, hands out copies of its token rather than the
 * stored instance, and takes ownership of tokens passed to it. Two fixed-size native layout
 * structs forward copying and release to Module1 helpers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;
using evteto.elbelix.client.@internal.k.__l2;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SDK
{
  internal class NativeCallbackHolder : IDisposable
  {
    private readonly SecurityToken token;
    /// <summary>
    /// The holder keeps this delegate referenced, and a function pointer taken from a delegate is
    /// only valid while the delegate is still reachable. Native code must therefore stop calling
    /// the pointer once the holder is gone.
    /// </summary>
    private ElbelixClient.EventCallbackDelegate delegation;

    public unsafe void* GetFunction()
    {
      // Produces the unmanaged entry point that native code calls to raise client events.
      IntPtr ptrOfFunction = Marshal.GetFunctionPointerForDelegate((Delegate) this.delegation);
      return (void*) ptrOfFunction;
    }

    [SpecialName]
    public void get_Token(ref SecurityToken result)
    {
      bool handedOut = false;
      // The caller receives a new SecurityToken built from the stored one, so disposing it does
      // not affect the holder's token.
      SecurityToken tokenCopy = new SecurityToken(this.token);
      try
      {
        handedOut = true;
        result = tokenCopy;
      }
      finally
      {
        if (!handedOut)
          ((IDisposable) result).Dispose();
        else
          handedOut = false;
      }
    }

    [SpecialName]
    public void set_Token(SecurityToken value)
    {
      try
      {
        // The stored token takes its contents from value. Value is then disposed in every case,
        // including when the assignment throws, so callers must not use it after this call.
        this.token.op_Assign(value);
      }
      finally
      {
        ((IDisposable) value)?.Dispose();
      }
    }

    public void Placeholder()
    {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Only the token is released; the delegate field is left as it is.
      if (disposing)
      {
        ((IDisposable) this.token).Dispose();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}

namespace evteto.elbelix.client.@internal.k.__l2
{
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [NativeCppClass]
  internal struct NativeBlock16
  {
    [SpecialName]
    public static unsafe void CopyAssign(NativeBlock16* destination, NativeBlock16* source)
    {
      // A null destination makes this a no-op; otherwise both blocks go to Module1.bax.
      if (destination == null)
        return;
      Module1.bax(destination, source);
    }

    /// <summary>
    /// Hands Module1.adl the member that starts 4 bytes into the 16-byte block.
    /// </summary>
    [SpecialName]
    public static unsafe void ReleaseMember(NativeBlock16* block) => Module1.adl((std.CppBufferBase*) ((byte*) block + 4));
  }
}

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 40)]
  [UnsafeValueType]
  [NativeCppClass]
  internal struct NativeBlock40
  {
    /// <summary>
    /// Passes the whole 40-byte block to Module1.ahg, reinterpreted as a NativeWrapper.
    /// </summary>
    [SpecialName]
    public static unsafe void Destroy(NativeBlock40* block) => Module1.ahg((NativeWrapper*) block);
  }
}

namespace EvteTo.Elbelix.Client.SDK
{
  /// <summary>
  /// Uses the same token copy, ownership and disposal rules as NativeCallbackHolder, but for
  /// ElbelixSession events.
  /// </summary>
  internal class SessionCallbackHolder : IDisposable
  {
    private readonly SecurityToken token;
    private ElbelixSession.EventCallbackDelegate delegation;

    [SpecialName]
    public void get_Token(ref SecurityToken result)
    {
      bool handedOut = false;
      SecurityToken tokenCopy = new SecurityToken(this.token);
      try
      {
        handedOut = true;
        result = tokenCopy;
      }
      finally
      {
        if (!handedOut)
          ((IDisposable) result).Dispose();
        else
          handedOut = false;
      }
    }

    [SpecialName]
    public void set_Token(SecurityToken value)
    {
      try
      {
        this.token.op_Assign(value);
      }
      finally
      {
        ((IDisposable) value)?.Dispose();
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        ((IDisposable) this.token).Dispose();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public unsafe void* GetFunction()
    {
      IntPtr ptrOfFunction = Marshal.GetFunctionPointerForDelegate((Delegate) this.delegation);
      return (void*) ptrOfFunction;
    }

    public void Placeholder()
    {
    }
  }

  /// <summary>
  /// Uses the same token copy, ownership and disposal rules as NativeCallbackHolder, but for
  /// ElbelixServer events.
  /// </summary>
  internal class ServerCallbackHolder : IDisposable
  {
    private readonly SecurityToken token;
    private ElbelixServer.EventCallbackDelegate delegation;

    [SpecialName]
    public void get_Token(ref SecurityToken result)
    {
      bool handedOut = false;
      SecurityToken tokenCopy = new SecurityToken(this.token);
      try
      {
        handedOut = true;
        result = tokenCopy;
      }
      finally
      {
        if (!handedOut)
          ((IDisposable) result).Dispose();
        else
          handedOut = false;
      }
    }

    [SpecialName]
    public void set_Token(SecurityToken value)
    {
      try
      {
        this.token.op_Assign(value);
      }
      finally
      {
        ((IDisposable) value)?.Dispose();
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        ((IDisposable) this.token).Dispose();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public unsafe void* GetFunction()
    {
      // This pointer stays valid only while the holder keeps its delegate reachable.
      IntPtr ptrOfFunction = Marshal.GetFunctionPointerForDelegate((Delegate) this.delegation);
      return (void*) ptrOfFunction;
    }

    public void Placeholder()
    {
    }
  }
}
