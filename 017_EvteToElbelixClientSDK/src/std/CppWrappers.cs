/*
 * Gives three 40-byte native structs one Release step each. Each step casts the struct address to
 * its own native type (vector buffer, node table or function table) and hands it to a different
 * Module1 routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std {
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct CppWrapperA {
        /// <summary>
        /// The cast changes only the pointer type; the address passed on is the struct's own.
        /// </summary>
        public static unsafe void Release(CppWrapperA* value) {
            Module1.amb((CppVectorBuffer*)value);
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct CppWrapperB {
        public static unsafe void Release(CppWrapperB* value) {
            Module1.aoc((CppNodeTable*)value);
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct CppWrapperC {
        public static unsafe void Release(CppWrapperC* value) {
            Module1.apx((CppFunctionTable*)value);
        }
    }
}
