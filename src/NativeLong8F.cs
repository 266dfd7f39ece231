/*
 * Opaque eight-byte native type that also declares three nested opaque types of 8, 56 and 16
 * bytes. The nested types are public within it and are marked not CLS-compliant. In each of them
 * the long field gives eight-byte alignment.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;
using System.Runtime.ConstrainedExecution;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeLong8F
{
	private long data;

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct NativeNamedLong8A
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct NativeNamedLong56
	{
		private long data;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct NativeNamedLong16
	{
		private long data;
	}
}
