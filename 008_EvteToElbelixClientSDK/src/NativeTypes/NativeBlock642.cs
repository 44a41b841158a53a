/*
 * Declares a 64-byte block with 8-byte alignment from its long field, plus a release hook that
 * passes the block to Module1.bai.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeTypes
{
  [NativeCppClass]
  [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
  [UnsafeValueType]
  struct NativeBlock642
  {
    long alignment;

    [SpecialName]
    public unsafe static void ReleaseNative(NativeBlock642* block) {
      try {
        Module1.bai((NativeTypes.NativeObject*)block);
      } finally {
      }
    }
  }
}
