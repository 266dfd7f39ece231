/*
 * Opaque 16-byte native type; its long field gives eight-byte alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLongBlock16
{
	private long data;
}
