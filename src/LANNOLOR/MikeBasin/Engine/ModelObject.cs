using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.MBMHydroAdapter;
using System.Runtime.ExceptionServices;
using System.Runtime.ConstrainedExecution;
using System.Security;


namespace LANNOLOR.MikeBasin.Engine
{
	[Guid("8FB1B72A-D071-4d98-8CE1-B2022ADC115E")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	
	public partial class ModelObject : IModelObject, IDisposable
	{
		/// <summary>
		/// Maps the native missing-value marker to NaN. The match is exact, so a computed value
		/// that is only near -1E-30 passes through unchanged.
		/// </summary>
		public static double ToSystemDouble(double value)
		{
			if (value == -1E-30)
			{
				return double.NaN;
			}
			return value;
		}

        /// <summary>
        /// Inverse of ToSystemDouble. Any NaN becomes the native marker, so a NaN round-trips to
        /// NaN.
        /// </summary>
        public static double ToMbDouble(double value)
		{
			if (double.IsNaN(value))
			{
				return -1E-30;
			}
			return value;
		}
        /// <summary>
        /// Averages over exactly one day. For example, 2000-01-01 00:00 gives the interval up to
        /// 2000-01-02 00:00.
        /// </summary>
        public virtual double GetDayResult(object NameOrZeroBasedIndex, DateTime StartTime)
        {
            DateTime endTime = StartTime.AddDays(1);
            return this.GetAverageResult(NameOrZeroBasedIndex, StartTime, endTime);
        }
        /// <summary>
        /// AddMonths clamps to the last valid day, so a start of Jan 31 ends on Feb 28 or 29. The
        /// interval length therefore depends on the start date.
        /// </summary>
        public virtual double GetMonthResult(object NameOrZeroBasedIndex, DateTime StartTime)
        {
            DateTime endTime = StartTime.AddMonths(1);
            return this.GetAverageResult(NameOrZeroBasedIndex, StartTime, endTime);
        }



		/// <summary>
		/// A value of -1 means the object is not yet bound to a native index.
		/// </summary>
		internal int Idx
		{
			get
			{
				return this.idx;
			}
		}


		/// <summary>
		/// Starts unbound, with no native access pointer and not disposed.
		/// </summary>
		protected unsafe ModelObject()
		{
			this.pMbAccess = null;
			this.disposed = false;
			this.idx = -1;
		}

		
		private void UpdateData()
		{
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		
		/// <summary>
		/// Suppressing finalization matters only after the native state has been released through
		/// Dispose(true).
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		private unsafe NativeModel144* pMbAccess;

		private bool disposed;

		private int idx;
	}
}
