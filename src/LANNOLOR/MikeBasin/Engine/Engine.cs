using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;

namespace LANNOLOR.MikeBasin.Engine
{
	[Guid("FD310A97-5D58-438d-8CE9-CD9FECDC1A27")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	

	public class Engine : IEngine, IDisposable
	{
		/// <summary>
		/// Owned by this instance. It is built in place in native memory and released only by
		/// ReleaseObject.
		/// </summary>
		protected unsafe NativeEngineState1696* m_pMbEngine;

		/// <summary>
		/// A COM pointer holding one reference; ReleaseObject drops that reference.
		/// </summary>
		protected IntPtr m_pukMbAccess;

		/// <summary>
		/// Passing true also opens the linkable interface on the new native state.
		/// </summary>
		public unsafe Engine([MarshalAs(UnmanagedType.U1)] bool bOpenMiLinkable)
		{
		
            // The request of 1696 bytes must equal the size of NativeEngineState1696, because the
            // state is constructed in place in this block.
            NativeEngineState1696* ptr = (NativeEngineState1696*)NativeModule.Allocate(1696ul);
            bool flag = false;
            NativeEngineState1696* pMbEngine;
            try
            {
                // When allocation fails, the engine is left null rather than throwing, so later
                // native calls receive a null state.
                if (ptr != null)
                {
                    pMbEngine = NativeModule.ConstructEngineState(ptr);
                    flag = true;
                }
                else
                {
                    pMbEngine = null;
                    flag = true;
                }
            }
            finally
            {
                // The flag is set only after construction succeeds. If construction throws, the
                // raw block is freed here, so it does not leak while the exception carries on.
                bool flag2 = !flag;
                if (flag2)
                {
                    NativeModule.Free((void*)ptr);
                }
            }
            this.m_pMbEngine = pMbEngine;
			// Runs after the field is assigned, so a throw here still leaves the state reachable
			// for release.
			if (bOpenMiLinkable)
			{
				NativeModule.OpenMiLinkable(pMbEngine);
			}
			this.m_pukMbAccess = IntPtr.Zero;
		}
		public unsafe Engine()
		{
			// Created before any native call, and its result is discarded. Only the construction
			// itself is needed here.
			new LANNOLORImportBase();
			NativeEngineState1696* ptr = (NativeEngineState1696*)NativeModule.Allocate(1696ul);
            bool flag = false;
            NativeEngineState1696* pMbEngine;
            try
            {
                if (ptr != null)
                {
                    pMbEngine = NativeModule.ConstructEngineState(ptr);
                    flag = true;
                }
                else
                {
                    pMbEngine = null;
                    flag = true;
                }
            }
            finally
            {
                bool flag2 = !flag;
                if (flag2)
                {
                    NativeModule.Free((void*)ptr);
                }
            }
            this.m_pMbEngine = pMbEngine;
			this.m_pukMbAccess = IntPtr.Zero;
		}
		/// <summary>
		/// Runs the native destructor before freeing the memory; the reverse order would read freed
		/// memory. Nulling both fields makes a second call a no-op.
		/// </summary>
		private unsafe void ReleaseObject()
		{
            NativeEngineState1696* ptr = this.m_pMbEngine;
            bool flag = ptr != null;
            if (flag)
            {
                NativeEngineState1696* ptr2 = ptr;
                NativeModule.DestructEngineState(ptr2);
                NativeModule.Free((void*)ptr2);
                this.m_pMbEngine = null;
            }
            bool flag2 = this.m_pukMbAccess != IntPtr.Zero;
            if (flag2)
            {
                // Drops the single COM reference this instance holds.
                Marshal.Release(this.m_pukMbAccess);
                this.m_pukMbAccess = IntPtr.Zero;
            }
		}

		/// <summary>
		/// Returns a pointer into native state owned by the engine. It is invalid after
		/// ReleaseObject.
		/// </summary>
		protected unsafe NativeState928* _GetWarnings()
		{
            return NativeModule.GetWarnings(this.m_pMbEngine);
		}
		/// <summary>
		/// Native state is released only when disposing is true, so an undisposed engine keeps its
		/// native memory.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseObject();
			}
		}

		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
