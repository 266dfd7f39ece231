/*
 * Gives managed access to one model object of an engine through a native access block that the
 * internal constructor creates and Dispose frees. Reads and writes of results and inputs forward
 * to NativeModule with that block. Values are converted both ways between NaN and the engine's
 * -1E-30 value. A result item is named by a string or a zero-based int, which ResultIndex
 * resolves. The day and month averages reuse GetAverageResult with a shifted end time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.Common;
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
		/// The comparison is exact: only -1E-30 itself becomes NaN, while a nearby value such as
		/// -1.0000001E-30 passes through unchanged.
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
        /// The inverse of ToSystemDouble for NaN, so NaN round-trips. A caller's genuine -1E-30
        /// comes back as NaN.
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
        /// The window ends exactly one day after StartTime, whatever the time of day.
        /// </summary>
        public virtual double GetDayResult(object NameOrZeroBasedIndex, DateTime StartTime)
        {
            DateTime endTime = StartTime.AddDays(1);
            return this.GetAverageResult(NameOrZeroBasedIndex, StartTime, endTime);
        }
        /// <summary>
        /// AddMonths clamps the day to the length of the target month: a start on day 31 before a
        /// 30-day month ends on day 30 of that month.
        /// </summary>
        public virtual double GetMonthResult(object NameOrZeroBasedIndex, DateTime StartTime)
        {
            DateTime endTime = StartTime.AddMonths(1);
            return this.GetAverageResult(NameOrZeroBasedIndex, StartTime, endTime);
        }



		/// <summary>
		/// The native index given at construction, or -1 after the protected constructor.
		/// Engine.GetIthRuleForNode passes it to the native side.
		/// </summary>
		internal int Idx
		{
			get
			{
				return this.idx;
			}
		}


		/// <summary>
		/// Leaves the object unbound, with a null block, not disposed and index -1.
		/// </summary>
		protected unsafe ModelObject()
		{
			this.pMbAccess = null;
			this.disposed = false;
			this.idx = -1;
		}

		
		/// <summary>
		/// Bound to the engine's object at a native index through a native block of its own.
		/// </summary>
		internal unsafe ModelObject(NativeEngineState1696* pMbEngine, int idx) : this()
		{
			// CreateModelAccess gives each instance a block of its own. Two ModelObjects for the
			// same index therefore each own a block and must each be disposed.
			this.pMbAccess = NativeModule.CreateModelAccess(pMbEngine, idx);
			this.idx = idx;
		}

		
		private void UpdateData()
		{
		}
		/// <summary>
		/// Releases the native block once.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The disposed flag turns a second call into a no-op, and the pointer is nulled after
			// Free.
			if (disposing && !this.disposed)
			{
				unsafe
				{
					NativeModule.Free(this.pMbAccess);
					this.pMbAccess = null;
				}
				this.disposed = true;
			}
		}


		/// <summary>
		/// Delegates to GetExtendedInfo and keeps the type as an int, the ID and the name.
		/// Category, feature ID and rule type are dropped.
		/// </summary>
		public void GetBasicInfo(out int ObjectTypeAsInt, out int ObjectID, out string UserDefName)
		{
			this.GetExtendedInfo(out ObjectTypes type, out UserDefName, out string category, out ObjectID, out int featureID, out RuleTypes ruleType);
			ObjectTypeAsInt = (int)type;
		}

		public unsafe void GetExtendedInfo(out ObjectTypes ObjectType, out string UserDefName, out string UserDefCategory, out int ObjectID, out int FeatureID, out RuleTypes RuleType)
		{
			NativeModule.GetObjectInfo(this.pMbAccess, out ObjectType, out UserDefName, out UserDefCategory, out ObjectID, out FeatureID, out RuleType);
		}

		public unsafe int FindResultIndex(string Name)
		{
			return NativeModule.FindResultIndex(this.pMbAccess, Name);
		}

		public unsafe bool GetResultSpecs(int iItemIndexZeroBased, out string ItemName, out int EumDataType, out int EumUnit)
		{
			return NativeModule.GetResultSpecs(this.pMbAccess, iItemIndexZeroBased, out ItemName, out EumDataType, out EumUnit);
		}

		/// <summary>
		/// A string names the result, an integer is its zero-based index; any other type is an error.
		/// </summary>
		private int ResultIndex(object NameOrZeroBasedIndex)
		{
			if (NameOrZeroBasedIndex is string name)
			{
				// Neither a found index nor an int is range-checked here. Null also falls through
				// to the exception.
				return this.FindResultIndex(name);
			}
			if (NameOrZeroBasedIndex is int index)
			{
				return index;
			}
			throw new ArgumentException("A result is named by a string or a zero-based integer index.", nameof(NameOrZeroBasedIndex));
		}

		/// <summary>
		/// The result of the last simulated step; NaN before one.
		/// </summary>
		public unsafe double GetCurrentResult(object NameOrZeroBasedIndex)
		{
			return ToSystemDouble(NativeModule.GetCurrentResult(this.pMbAccess, this.ResultIndex(NameOrZeroBasedIndex)));
		}

		/// <summary>
		/// Saved steps weighted by their overlap with [StartTime, EndTime); NaN when none overlaps.
		/// </summary>
		public unsafe double GetAverageResult(object NameOrZeroBasedIndex, DateTime StartTime, DateTime EndTime)
		{
			return ToSystemDouble(NativeModule.GetAverageResult(this.pMbAccess, this.ResultIndex(NameOrZeroBasedIndex), StartTime, EndTime));
		}

		public unsafe int FindInputIndex(string DatabaseFieldName, string TSGroupItemName)
		{
			return NativeModule.FindInputIndex(this.pMbAccess, DatabaseFieldName, TSGroupItemName);
		}

		public unsafe bool GetInputSpecs(int iQuantityZeroBased, out string AttributeTableFieldName, out string TsOrXyItemName, out string DisplayName, out int EumUnit, out string QuantityDescription)
		{
			return NativeModule.GetInputSpecs(this.pMbAccess, iQuantityZeroBased, out AttributeTableFieldName, out TsOrXyItemName, out DisplayName, out EumUnit, out QuantityDescription);
		}

		/// <summary>
		/// The two object arguments reach the native call unconverted; only the returned value goes
		/// through ToSystemDouble.
		/// </summary>
		public unsafe double GetInputOriginalValue(int iQuantityZeroBased, object TimeSeriesStartTimeOrTableRow, object TimeSeriesEndTime)
		{
			return ToSystemDouble(NativeModule.GetInputOriginalValue(this.pMbAccess, iQuantityZeroBased, TimeSeriesStartTimeOrTableRow, TimeSeriesEndTime));
		}

		public unsafe void SetInput(int iQuantityZeroBased, object TimeSeriesStartTimeOrTableRow, object TimeSeriesEndTime, double valueInUserUnits)
		{
			// A NaN value is passed on as -1E-30.
			NativeModule.SetInput(this.pMbAccess, iQuantityZeroBased, TimeSeriesStartTimeOrTableRow, TimeSeriesEndTime, ToMbDouble(valueInUserUnits));
		}

		public unsafe bool GetOverwritableVariableSpecs(int iVariableZeroBased, out string VariableName, out ValueType VariableEumDataType, out ValueType VariableEumUnit)
		{
			return NativeModule.GetOverwritableVariableSpecs(this.pMbAccess, iVariableZeroBased, out VariableName, out VariableEumDataType, out VariableEumUnit);
		}

		public unsafe void OverwriteVariableInComingTimeStep(int iVariableZeroBased, double newValueInUserUnits)
		{
			NativeModule.OverwriteVariableInComingTimeStep(this.pMbAccess, iVariableZeroBased, ToMbDouble(newValueInUserUnits));
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Owned access block from CreateModelAccess. It is null before binding and after Dispose.
		/// </summary>
		private unsafe NativeModel144* pMbAccess;

		private bool disposed;

		private int idx;
	}
}
