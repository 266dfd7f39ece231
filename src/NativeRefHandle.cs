/*
 * Opaque eight-byte native reference that holds no managed state. Assign and Release pass their
 * raw pointers straight to NativeModule, which does all the work.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;


[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeRefHandle
{
	
	private long data;
    
    [SpecialName]
    public unsafe static void Assign(NativeRefHandle* pThis, NativeRefHandle* other)
    {
        NativeModule.Assign(pThis, other);
    }
    [SpecialName]
    public unsafe static void Release(NativeRefHandle* pThis)
    {
        NativeModule.Release(pThis);
    }
}
