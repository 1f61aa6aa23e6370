/*
 * Typed constants for the access, sharing and creation-disposition arguments of the Win32
 * CreateFile call; access and share values combine with bitwise OR, and FileShareMode.Zero
 * requests no sharing.
 */
using System;

namespace SyvoNor.NamedPipe
{
    [Flags]
    public enum FileDesiredAccess : uint
    {
        GENERIC_READ = 0x80000000,
        GENERIC_WRITE = 0x40000000,
        GENERIC_EXECUTE = 0x20000000,
        GENERIC_ALL = 0x10000000
    }

    [Flags]
    public enum FileShareMode : uint
    {
        Zero = 0x00000000,
        FILE_SHARE_DELETE = 0x00000004,
        FILE_SHARE_READ = 0x00000001,
        FILE_SHARE_WRITE = 0x00000002,
    }

    [Flags]
    public enum FileCreationDisposition : uint
    {
        CREATE_NEW = 1,
        CREATE_ALWAYS = 2,
        OPEN_EXISTING = 3,
        OPEN_ALWAYS = 4,
        TRUNCATE_EXISTING = 5
    }
}
