/*
 * Opaque 44-byte native type; the int field gives four-byte alignment, and the remaining bytes are
 * unnamed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeInt44
{
	private int data;
}
