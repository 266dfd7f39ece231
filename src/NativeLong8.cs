/*
 * Opaque eight-byte native type; one long field fills all of it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.MikeBasin.MBMHydroAdapter;


[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeLong8
{
	private long data;
}
