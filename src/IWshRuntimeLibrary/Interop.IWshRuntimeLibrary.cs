/*
 * Declares a COM interface for reading and writing a shortcut's target path as a BSTR string,
 * bound to the native type by its GUID and dispatch ID 1005.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Reflection;

    [ComImport, TypeIdentifier, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        [DispId(1005)]
        string TargetPath { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1005)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(1005)] set; }
    }
}
