/*
 * Declares print option enums whose OriginalName attributes tie each member to its value name in a
 * Protocol Buffers schema, so protobuf reflection can map between those names and these members.
 */
namespace PrintRedir {
    /// <summary>
    /// Numbering starts at 1, so this type's default value 0 matches no named member.
    /// </summary>
    public enum colorOption {
        [Google.Protobuf.Reflection.OriginalName("monochrome")] Monochrome = 1,
        [Google.Protobuf.Reflection.OriginalName("color")] Color = 2,
    }
    public enum duplexOption {
        [Google.Protobuf.Reflection.OriginalName("simple")] Simple = 1,
        [Google.Protobuf.Reflection.OriginalName("horizontal")] Horizontal = 2,
        [Google.Protobuf.Reflection.OriginalName("vertical")] Vertical = 3,
    }
    public enum orientationOption {
        /// <summary>
        /// Portrait is 0, so it is what a zero-initialized value of this type reads as.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("portrait")] Portrait = 0,
        [Google.Protobuf.Reflection.OriginalName("landscape")] Landscape = 1,
        [Google.Protobuf.Reflection.OriginalName("reverse_portrait")] ReversePortrait = 2,
        [Google.Protobuf.Reflection.OriginalName("reverse_landscape")] ReverseLandscape = 3,
    }
    public enum pageSetOption {
        [Google.Protobuf.Reflection.OriginalName("allSheets")] AllSheets = 0,
        [Google.Protobuf.Reflection.OriginalName("evenSheets")] EvenSheets = 1,
        [Google.Protobuf.Reflection.OriginalName("oddSheetes")] OddSheetes = 2,
    }
}
