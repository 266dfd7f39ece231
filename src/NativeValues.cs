/*
 * Opaque native value types whose static helpers hand their raw pointers to NativeModule.
 * NativeBuffer32 has an Initialize helper. The eight-byte and 24-byte types have Assign and
 * Destroy helpers, which take two pointers and one pointer respectively. None of these types keeps
 * managed state, so their lifetime and contents are handled on the native side through these
 * calls.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer32
{
	private long data;

	[SpecialName]
	public unsafe static void Initialize(NativeBuffer32* pThis)
	{
		// The true and 0ul arguments are fixed, so callers of Initialize cannot pass other values.
		NativeModule.Initialize(pThis, true, 0ul);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeValueA
{
	private long data;

	[SpecialName]
	public unsafe static void Assign(NativeValueA* pThis, NativeValueA* other)
	{
		NativeModule.Assign(pThis, other);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeValueA* pThis)
	{
		NativeModule.Destroy(pThis);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct NativeValue24
{
	private long data;

	[SpecialName]
	public unsafe static void Assign(NativeValue24* pThis, NativeValue24* other)
	{
		NativeModule.Assign(pThis, other);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeValue24* pThis)
	{
		// Unlike the other Destroy helpers, this one reinterprets the pointer before the call.
		// Both types are 24 bytes, so the cast covers the same memory.
		NativeModule.Destroy((SizedBlock*)pThis);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeValueB
{
	private long data;

	[SpecialName]
	public unsafe static void Assign(NativeValueB* pThis, NativeValueB* other)
	{
		NativeModule.Assign(pThis, other);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeValueB* pThis)
	{
		NativeModule.Destroy(pThis);
	}
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeValueC
{
	private long data;

	[SpecialName]
	public unsafe static void Assign(NativeValueC* pThis, NativeValueC* other)
	{
		NativeModule.Assign(pThis, other);
	}

	[SpecialName]
	public unsafe static void Destroy(NativeValueC* pThis)
	{
		NativeModule.Destroy(pThis);
	}
}
