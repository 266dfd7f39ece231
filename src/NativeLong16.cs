/*
 * Opaque 16-byte native type; its long field gives eight-byte alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;


[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16
{
	private long data;
}
