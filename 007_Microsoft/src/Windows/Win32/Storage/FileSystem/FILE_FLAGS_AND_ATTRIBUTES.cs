using System;

namespace Windows.Win32.Storage.FileSystem;

/// <summary>
/// Bit flags combined with OR. FILE_ATTRIBUTE_NORMAL means no other attribute and is only valid
/// on its own.
/// </summary>
[Flags]
public enum FILE_FLAGS_AND_ATTRIBUTES : uint
{
    FILE_ATTRIBUTE_READONLY = 1u,
    FILE_ATTRIBUTE_HIDDEN = 2u,
    FILE_ATTRIBUTE_SYSTEM = 4u,
    FILE_ATTRIBUTE_DIRECTORY = 16u,
    FILE_ATTRIBUTE_ARCHIVE = 32u,
    FILE_ATTRIBUTE_DEVICE = 64u,
    FILE_ATTRIBUTE_NORMAL = 128u,
    FILE_ATTRIBUTE_TEMPORARY = 256u,
}
