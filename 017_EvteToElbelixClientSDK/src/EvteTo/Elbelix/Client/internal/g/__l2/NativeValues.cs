/*
 * Declares four 16-byte native value structs in parallel namespaces, each with the same two
 * operations. AssignFrom forwards both pointers to a Module1 routine of its own type and does
 * nothing when the target pointer is null. Release reinterprets the address at byte offset 4 as a
 * CppBufferBase and passes it to Module1.adl, the same call for all four types.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace evteto.elbelix.client.@internal.g.__l2 {
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct NativeValueG {
        public static unsafe void AssignFrom(NativeValueG* target, NativeValueG* source) {
            // With a null target the routine is never called, so the source pointer is not passed
            // on either.
            if (target != null) {
                Module1.bay(target, source);
            }
        }

        public static unsafe void Release(NativeValueG* value) {
            // The offset is counted in bytes on the struct address, so the first four bytes of the
            // struct are not part of what adl receives.
            Module1.adl((std.CppBufferBase*)((byte*)value + 4));
        }
    }
}

namespace evteto.elbelix.client.@internal.h.__l2 {
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct NativeValueH {
        public static unsafe void AssignFrom(NativeValueH* target, NativeValueH* source) {
            if (target != null) {
                Module1.bba(target, source);
            }
        }

        public static unsafe void Release(NativeValueH* value) {
            // Same offset and call as NativeValueG.Release, since both structs have the same
            // 16-byte size.
            Module1.adl((std.CppBufferBase*)((byte*)value + 4));
        }
    }
}

namespace evteto.elbelix.client.@internal.i.__l2 {
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct NativeValueI {
        public static unsafe void AssignFrom(NativeValueI* target, NativeValueI* source) {
            if (target != null) {
                Module1.bbb(target, source);
            }
        }

        public static unsafe void Release(NativeValueI* value) {
            Module1.adl((std.CppBufferBase*)((byte*)value + 4));
        }
    }
}

namespace evteto.elbelix.client.@internal.j.__l2 {
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct NativeValueJ {
        public static unsafe void AssignFrom(NativeValueJ* target, NativeValueJ* source) {
            if (target != null) {
                Module1.bbc(target, source);
            }
        }

        public static unsafe void Release(NativeValueJ* value) {
            Module1.adl((std.CppBufferBase*)((byte*)value + 4));
        }
    }
}
