/*
 * Opaque 16-byte native type whose single long field gives it eight-byte alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLongBlock16B
{
    private long data;
}
