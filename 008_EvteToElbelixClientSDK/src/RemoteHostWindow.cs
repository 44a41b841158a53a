/*
 * Wraps a native Win32 window so that its messages reach overridable managed handlers. Every
 * instance shares one WindowClass, built once in the static constructor; Create registers the
 * class and builds a RemoteHostWindow through it. InitializeFromFirstMessage takes a window's
 * first message. It stores the handle, swaps the window procedure for this instance's delegate,
 * runs OnCreate and forwards the message. Every later message arrives at WndProc and goes through
 * OnMessage, whose base version passes it to DefWindowProcW. RemoteHostWindow adds the order of
 * steps for disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
  internal class NativeWindow : IDisposable {
    private unsafe HWND__* mHwnd;
    /// <summary>
    /// Kept in a field so the delegate stays reachable while native code calls it through its
    /// function pointer; if the delegate were collected, the window procedure would point at freed
    /// code.
    /// </summary>
    private NativeWndProc mWndProc;
    /// <summary>
    /// Static, so every window built by Create uses this same class object.
    /// </summary>
    static WindowClass mWndClass;

    static NativeWindow() {
      mWndClass = new WindowClass();
    }

    public unsafe NativeWindow() {
      mWndProc = new NativeWndProc(WndProc);
    }

    void OnDestroy() {
    }

    public unsafe IntPtr Handle {
      get {
        try {
          var retVal = new IntPtr(mHwnd);

          //KeepAlive is used to make sure the finalizer isn't called after the
          //value of mHwnd is converted to an IntPtr (which will cause the Handle
          //to be invalid).
          GC.KeepAlive(this);

          return retVal;
        } finally {
        }
      }
    }

    public unsafe HWND__* Hwnd {
      get { return mHwnd; }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsWindow() {
      var retVal = Module1.IsWindow(mHwnd) != 0;

      //KeepAlive is used to make sure the finalizer isn't called after the
      //value of mHwnd is used.
      GC.KeepAlive(this);

      return retVal;
    }

    public static RemoteHostWindow Create(string windowName, uint style, uint exStyle, int x, int y, int width, int height, IntPtr parent) {
      try {
        // Registration runs before each Create so that the window class exists when the window is
        // built.
        mWndClass.RegisterClassW();
        return mWndClass.Create(windowName, style, exStyle, x, y, width, height, parent);
      } finally {
      }
    }

    /// <summary>
    /// The handle is stored first because OnCreate, OnMessage and every later WndProc call read
    /// mHwnd rather than any handle they are given. The IntPtr from OnMessage is returned as a
    /// 64-bit value; for example, a handler returning IntPtr 1 yields 1.
    /// </summary>
    public unsafe long InitializeFromFirstMessage(HWND__* hwnd, uint message, ulong wParam, long lParam) {
      void* asPtr;
      try {
        mHwnd = hwnd;

        //Once any message is sent on a native window the message dispatch code changes
        //from Windows default to call this WndProc.
        var wndProcPtr = Marshal.GetFunctionPointerForDelegate(mWndProc);
        var ptr = wndProcPtr.ToPointer();
        // Index -4 is the Win32 GWLP_WNDPROC slot, so this installs the delegate's pointer as the
        // window procedure and later messages go to WndProc.
        Module1.SetWindowLongPtrW(mHwnd, -4, ptr);

        //Since the window or wndproc doesn't exist until this point, invoke 
        //the create handler manually.
        OnCreate();

        //Pass the message to the override, so derived class are not required
        //to implement this.
        var lParamRef = new IntPtr(lParam);
        // The cast to long keeps the bit pattern, so a wParam of 0xFFFFFFFFFFFFFFFF becomes IntPtr
        // -1.
        var wParamRef = new IntPtr((long)wParam);
        var retVal = OnMessage(message, wParamRef, lParamRef);

        asPtr = retVal.ToPointer();
      } finally {
      }

      //KeepAlive is used to make sure the finalizer isn't called after the
      //value of mHwnd is used.
      GC.KeepAlive(this);

      return (long)asPtr;
    }

    /// <summary>
    /// Default handling for any message; overrides that want default behaviour call this. It passes
    /// the stored mHwnd, not a handle from the caller, to DefWindowProcW.
    /// </summary>
    protected virtual unsafe IntPtr OnMessage(uint message, IntPtr wParam, IntPtr lParam) {
      var lParamPtr = lParam.ToPointer();
      var wParamPtr = wParam.ToPointer();
      var hwnd = mHwnd;
      var retVal = new IntPtr(Module1.DefWindowProcW(hwnd, message, wParamPtr, lParamPtr));

      //KeepAlive is used to make sure the finalizer isn't called after the
      //value of mHwnd is used.
      GC.KeepAlive(this);

      return retVal;
    }

    /// <summary>
    /// Runs once from InitializeFromFirstMessage, which ignores the returned value.
    /// </summary>
    protected virtual int OnCreate() {
      return 0;
    }

    /// <summary>
    /// Target of the delegate installed in InitializeFromFirstMessage; the hwnd argument is not
    /// used, and OnMessage works with mHwnd from the first message. wParam is converted as in
    /// InitializeFromFirstMessage.
    /// </summary>
    unsafe long WndProc(HWND__* hwnd, uint message, ulong wParam, long lParam) {
      var lParamRef = new IntPtr(lParam);
      var wParamRef = new IntPtr((long)wParam);
      var retVal = OnMessage(message, wParamRef, lParamRef);
      var asPtr = retVal.ToPointer();

      //KeepAlive is used to make sure the finalizer isn't called after the
      //value of mHwnd is used.
      GC.KeepAlive(this);

      return (long)asPtr;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
    }

    /// <summary>
    /// Calls the virtual overload with true and then suppresses finalization, so derived classes
    /// put their cleanup in their override.
    /// </summary>
    public void Dispose() {
      try {
        this.Dispose(true);
        GC.SuppressFinalize(this);

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);
      } finally {
      }
    }
  }

  internal class RemoteHostWindow : NativeWindow {

    public RemoteHostWindow() {
    }

    void OnDestroy() {
    }

    /// <summary>
    /// When disposing, OnDestroy runs first and the base Dispose runs in finally, so base cleanup
    /// still happens if OnDestroy throws.
    /// </summary>
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          OnDestroy();
        } finally {
          base.Dispose(true);
        }
      } else {
        base.Dispose(false);
      }
    }
  }
}
