/*
 * Opaque 16-byte native type; the single long field sets eight-byte alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16K
{
	private long data;
}
