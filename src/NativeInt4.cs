/*
 * Opaque four-byte native type; its single int field sets both size and alignment.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct NativeInt4
{
	private int data;
}
