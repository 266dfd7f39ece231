/*
 * Opaque 104-byte native type; its long field gives eight-byte alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 104)]
[NativeCppClass]
internal struct NativeLong104
{
	private long data;
}
