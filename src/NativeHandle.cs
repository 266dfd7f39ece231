/*
 * Opaque eight-byte native value, which Engine.GetTemplateModelObject takes by pointer. Its static
 * Assign and Destroy pass raw pointers straight to NativeModule.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;


[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
public struct NativeHandle
{
	
	
	private long data;



	[SpecialName]
	public unsafe static void Assign(NativeHandle* pThis, NativeHandle* other)
	{
		NativeModule.Assign(pThis, other);
	}

	
	
	[SpecialName]
	public unsafe static void Destroy(NativeHandle* pThis)
	{
		NativeModule.Destroy(pThis);
	}
}
