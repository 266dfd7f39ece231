/*
 * Declares opaque native value types whose only visible meaning is their byte size. Each
 * StructLayout Size reserves exactly that many bytes. The single field sets alignment: eight bytes
 * for a long, four for an int and eight for a double. NativeCppClass marks each type as an
 * unmanaged C++ type. UnsafeValueType on some of them marks them as holding an unmanaged buffer
 * that could overflow. Managed code reaches these types only through pointers and never reads
 * their fields. Changing a Size would change how many bytes are reserved for that type, for
 * example inside other structs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


/// <summary>
/// Public 64-byte opaque block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[UnsafeValueType]
[NativeCppClass]
public struct NativeBlock64
{
	private long data;
}

/// <summary>
/// Type of the native warnings block that Engine._GetWarnings returns a pointer to;
/// NativeModule.GetWarningMessages reads it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 928)]
[NativeCppClass]
[UnsafeValueType]
public struct NativeState928
{
	private long data;
}

/// <summary>
/// Type of each ModelObject's own access block. CreateModelAccess makes it, and ModelObject.Dispose
/// frees it with NativeModule.Free.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 144)]
[NativeCppClass]
[UnsafeValueType]
public struct NativeModel144
{
	private long data;
}

/// <summary>
/// Type of Engine's main block. The constructors ask Allocate for exactly this Size, 1696 bytes,
/// before constructing it in place.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1696)]
[UnsafeValueType]
[NativeCppClass]
public struct NativeEngineState1696
{
	private long data;

	/// <summary>
	/// Nested 40-byte opaque block whose double field gives it eight-byte alignment.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	[UnsafeValueType]
	internal struct TimeSeriesBlock
	{
		private double data;
	}
}

/// <summary>
/// A run of 16-byte opaque types, each eight-byte aligned through its long field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16C
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16D
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16E
{
	private long data;
}

/// <summary>
/// A run of 24-byte opaque types; the sizes match each other but they stay distinct types, so
/// pointers to them do not convert implicitly.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24A
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24B
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24C
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16F
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16G
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24D
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24E
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24F
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24G
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24H
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24I
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24J
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24K
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24L
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeLong24M
{
	private long data;
}

/// <summary>
/// A series of 216-byte opaque types, interrupted by one 224-byte type; each is eight-byte aligned.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216A
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216B
{
	private long data;
}

/// <summary>
/// The only 224-byte type here, eight bytes larger than its 216-byte neighbours.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 224)]
[NativeCppClass]
internal struct NativeBlock224
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216C
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216D
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216E
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216F
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216G
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216H
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216I
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216J
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216K
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216L
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216M
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216N
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216O
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216P
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216Q
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216R
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 216)]
[NativeCppClass]
internal struct NativeBlock216S
{
	private long data;
}

/// <summary>
/// The largest type here at 4280 bytes, aligned to four bytes because its field is an int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4280)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeTable4280
{
	private int data;
}

/// <summary>
/// Opaque 32-byte type with eight-byte alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeLong32
{
	private long data;
}

/// <summary>
/// Opaque 152-byte type with eight-byte alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct NativeLong152
{
	private long data;
}

/// <summary>
/// Two more 64-byte blocks that are internal, unlike the public NativeBlock64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlock64B
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock64C
{
	private long data;
}

/// <summary>
/// Opaque 16-byte type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16L
{
	private long data;
}

/// <summary>
/// Opaque 48-byte type; NativeLong48B below has the same size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct NativeLong48A
{
	private long data;
}

/// <summary>
/// Two 96-byte opaque blocks with the buffer marking.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 96)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock96A
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 96)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock96B
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct NativeLong48B
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct NativeLong16M
{
	private long data;
}

/// <summary>
/// Two 40-byte opaque types, each eight-byte aligned.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct NativeLong40A
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct NativeLong40B
{
	private long data;
}

/// <summary>
/// Three eight-byte opaque types, each made of a single long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeLong8H
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeLong8I
{
	private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeLong8J
{
	private long data;
}

/// <summary>
/// A 24-byte layout; NativeValue24.Destroy passes its pointer as this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct SizedBlock
{
	private long data;
}
