/*
 * Patches a 32-bit value into an existing file at a given byte offset, using C runtime functions
 * from msvcrt. Main turns the managed argument array into a C-style argv and calls main. main
 * parses the offset and value with strtol, opens the file for update, encodes the value with
 * FixVal and writes it with fseek and fwrite. Every failure comes back as 1.
 */
using System;

#nullable disable

/// <summary>
/// The fields are never touched; the type only gives fopen's stream pointer a type so it can be
/// handed back to fseek, fwrite and fclose.
/// </summary>
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
internal struct _iobuf
{
}

internal class Module
{
    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int strtol(sbyte* str, sbyte** endptr, int radix);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int fclose(_iobuf* stream);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int fseek(_iobuf* stream, int offset, int origin);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint fwrite(void* buffer, uint size, uint count, _iobuf* stream);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern _iobuf* fopen(sbyte* filename, sbyte* mode);

    [global::System.Runtime.InteropServices.DllImport("msvcrt", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public unsafe static extern int strcmp(sbyte* string1, sbyte* string2);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint _mainCRTStartup();

    /// <summary>
    /// Stores x least significant byte first, whatever the host byte order, so 0x11223344 becomes
    /// 44 33 22 11. The casts keep only the low byte, so -1 becomes FF FF FF FF.
    /// </summary>
    public unsafe static void FixVal(byte* w, int x)
    {
        w[0] = (byte)x;
        w[1] = (byte)(x >> 8);
        w[2] = (byte)(x >> 16);
        w[3] = (byte)(x >> 24);
    }

    /// <summary>
    /// The C program's main: fuu FILE OFFSET VALUE writes VALUE as four little-endian bytes at byte
    /// OFFSET of the existing FILE, in place. OFFSET and VALUE take strtol's base 0 forms. Returns 0
    /// when the bytes are written, else 1; nothing is printed.
    /// </summary>
    public unsafe static int main(int argc, sbyte** argv)
    {
        // argc includes the program name, so exactly three user arguments are required.
        if (argc != 4)
            return 1;
        // A one-byte string holding only the terminator, so strcmp(end, &nul) is nonzero exactly
        // when characters remain after the parsed number.
        sbyte nul = 0;
        sbyte* end;
        int offset = strtol(argv[2], &end, 0);
        // end == argv[2] means no digits were read, and trailing text such as "12k" is rejected. A
        // negative offset is refused because the seek counts from the file's start. With base 0,
        // "0x10" parses as 16 and "020" as 16 (octal).
        if (end == argv[2] || strcmp(end, &nul) != 0 || offset < 0)
            return 1;
        int value = strtol(argv[3], &end, 0);
        // Negative values are allowed here. Out-of-range input is clamped by strtol rather than
        // rejected.
        if (end == argv[3] || strcmp(end, &nul) != 0)
            return 1;
        // "r+b" opens an existing file for reading and writing without truncating it, in binary
        // mode so bytes are not translated; a missing file makes fopen return null.
        sbyte* mode = stackalloc sbyte[] { (sbyte)'r', (sbyte)'+', (sbyte)'b', 0 };
        _iobuf* f = fopen(argv[1], mode);
        if (f == null)
            return 1;
        byte* w = stackalloc byte[4];
        FixVal(w, value);
        // Origin 0 is SEEK_SET. The || short-circuits, so nothing is written if the seek fails,
        // and a short write counts as failure.
        int result = fseek(f, offset, 0) != 0 || fwrite(w, 1, 4, f) < 4 ? 1 : 0;
        // fclose flushes the buffered bytes, so a failure there also returns 1 even when fwrite
        // reported success.
        return fclose(f) != 0 ? 1 : result;
    }

    /// <summary>
    /// Stands in for _mainCRTStartup: hands main a null-terminated argv of C strings, "fuu" first.
    /// </summary>
    public unsafe static int Main(string[] args)
    {
        // Two extra slots hold the program name and the terminating null, so three arguments give
        // five slots and argc 4.
        sbyte** argv = stackalloc sbyte*[args.Length + 2];
        // StringToHGlobalAnsi converts each string to the system ANSI code page as a
        // zero-terminated byte string, the form strtol, strcmp and fopen read.
        argv[0] = (sbyte*)global::System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("fuu");
        for (int i = 0; i < args.Length; i++)
            argv[i + 1] = (sbyte*)global::System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(args[i]);
        argv[args.Length + 1] = null;
        return main(args.Length + 1, argv);
    }
}
