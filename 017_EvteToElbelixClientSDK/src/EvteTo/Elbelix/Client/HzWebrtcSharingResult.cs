/*
 * Treats a 12-byte native result as three 32-bit words and gives it move and release steps.
 * MoveFrom copies all three words into the target and clears words 1 and 2 in the source, so a
 * later Release on that source finds word 2 at zero and skips the Module1.yo call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace evteto.elbelix.client {
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct HzWebrtcSharingResult {
        /// <summary>Moves the source result into the target and leaves the source without its buffer</summary>
        public static unsafe void MoveFrom(HzWebrtcSharingResult* target, HzWebrtcSharingResult* source) {
            if (target != null) {
                int* targetWords = (int*)target;
                int* sourceWords = (int*)source;
                targetWords[0] = sourceWords[0];
                targetWords[1] = 0;
                targetWords[2] = 0;
                targetWords[1] = sourceWords[1];
                targetWords[2] = sourceWords[2];
                // Clearing the source afterwards leaves word 2's buffer value in the target alone,
                // so only one of the two results still passes it to Release.
                sourceWords[1] = 0;
                sourceWords[2] = 0;
            }
        }

        /// <summary>Frees the buffer held by the result</summary>
        public static unsafe void Release(HzWebrtcSharingResult* value) {
            uint buffer = (uint)((int*)value)[2];
            if (buffer != 0u) {
                Module1.yo(buffer);
            }
        }
    }
}
