using System;

#nullable disable

/// <summary>
/// Only pointers to this type are passed around, so its fields are never read and only its 32-byte
/// size is declared.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct _iobuf
{
}

internal class Module
{
    /// <summary>
    /// PreserveSig hands back the raw C results, so failures show only as return values.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int strtol(sbyte* p0, sbyte** p1, int p2);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int fclose(_iobuf* p0);

    /// <summary>
    /// The offset is a 32-bit int, so positions past 2^31-1 cannot be reached.
    /// </summary>
    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int fseek(_iobuf* p0, int p1, int p2);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern _iobuf* fopen(sbyte* p0, sbyte* p1);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int strcmp(sbyte* p0, sbyte* p1);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint _mainCRTStartup();

    /// <summary>
    /// Stores x in little-endian order whatever the host byte order, so the file layout never
    /// depends on the machine. For example, 0x12345678 becomes 78 56 34 12, and -1 becomes FF FF FF
    /// FF. w must point to at least four writable bytes.
    /// </summary>
    public unsafe static void FixVal(byte* w, int x)
    {
        *(sbyte*)w = (sbyte)x;
        *(sbyte*)((nint)w + 1) = (sbyte)(x >> 8);
        *(sbyte*)((nint)w + 2) = (sbyte)(x >> 16);
        *(sbyte*)((nint)w + 3) = (sbyte)(x >> 24);
    }

}
