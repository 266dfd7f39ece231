/*
 * Wraps one native engine block, which the constructors allocate and construct and Dispose
 * destroys and frees. Its properties and simple methods forward to NativeModule with that block's
 * pointer. Model objects come back as ModelObject instances bound to the block and a native object
 * index, and a negative index maps to null. A run goes through Initialize and the timing and
 * option setters. It then uses either Simulate or a manual loop of SimulateTimeStep and
 * AdvanceTimeStep ended by FinishSimulation. Native warnings come back as IProblemReport arrays
 * and are printed unless Silent is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.MikeBasin.Data;
using LANNOLOR.MikeBasin.MBMHydroAdapter;

namespace LANNOLOR.MikeBasin.Engine
{
	[Guid("FD310A97-5D58-438d-8CE9-CD9FECDC1A27")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	

	public class Engine : IEngine, IDisposable
	{
		/// <summary>
		/// Owned pointer to the native engine block. It is null after ReleaseObject or when
		/// allocation returned null, and the forwarding calls pass it on as it is.
		/// </summary>
		protected unsafe NativeEngineState1696* m_pMbEngine;

		/// <summary>
		/// COM pointer that ReleaseObject releases when it is nonzero. Both constructors start it
		/// at IntPtr.Zero.
		/// </summary>
		protected IntPtr m_pukMbAccess;

		/// <summary>
		/// Asks Allocate for 1696 bytes, the declared Size of NativeEngineState1696, and constructs
		/// the state in place. When bOpenMiLinkable is true it then calls OpenMiLinkable on the
		/// result.
		/// </summary>
		public unsafe Engine([MarshalAs(UnmanagedType.U1)] bool bOpenMiLinkable)
		{
		
            NativeEngineState1696* ptr = (NativeEngineState1696*)NativeModule.Allocate(1696ul);
            bool constructed = false;
            NativeEngineState1696* pMbEngine;
            try
            {
                // A null allocation is not treated as an error: the engine pointer stays null, and
                // constructed is still set so that finally frees nothing.
                if (ptr != null)
                {
                    pMbEngine = NativeModule.ConstructEngineState(ptr);
                    constructed = true;
                }
                else
                {
                    pMbEngine = null;
                    constructed = true;
                }
            }
            finally
            {
                // constructed is set only after construction succeeds. If construction throws, the
                // raw block is freed here, so it does not leak while the exception carries on.
                if (!constructed)
                {
                    NativeModule.Free(ptr);
                }
            }
            // From here the engine owns the block, and ReleaseObject destructs and frees it.
            this.m_pMbEngine = pMbEngine;
			if (bOpenMiLinkable)
			{
				NativeModule.OpenMiLinkable(pMbEngine);
			}
			this.m_pukMbAccess = IntPtr.Zero;
		}
		/// <summary>
		/// Creates a LANNOLORImportBase without keeping a reference to it. It then allocates and
		/// constructs the block like the other constructor, but never opens MiLinkable.
		/// </summary>
		public unsafe Engine()
		{
			new LANNOLORImportBase();
			NativeEngineState1696* ptr = (NativeEngineState1696*)NativeModule.Allocate(1696ul);
            bool constructed = false;
            NativeEngineState1696* pMbEngine;
            try
            {
                if (ptr != null)
                {
                    pMbEngine = NativeModule.ConstructEngineState(ptr);
                    constructed = true;
                }
                else
                {
                    pMbEngine = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    NativeModule.Free(ptr);
                }
            }
            this.m_pMbEngine = pMbEngine;
			this.m_pukMbAccess = IntPtr.Zero;
		}
		/// <summary>
		/// Runs the native destructor before freeing the block, then nulls the field so that a
		/// second call skips both steps. The COM pointer is released once and cleared the same way.
		/// </summary>
		private unsafe void ReleaseObject()
		{
            NativeEngineState1696* ptr = this.m_pMbEngine;
            if (ptr != null)
            {
                NativeModule.DestructEngineState(ptr);
                NativeModule.Free(ptr);
                this.m_pMbEngine = null;
            }
            if (this.m_pukMbAccess != IntPtr.Zero)
            {
                Marshal.Release(this.m_pukMbAccess);
                this.m_pukMbAccess = IntPtr.Zero;
            }
		}

		protected unsafe NativeState928* _GetWarnings()
		{
            return NativeModule.GetWarnings(this.m_pMbEngine);
		}
		/// <summary>
		/// Only the disposing path releases native memory; with disposing false nothing is freed.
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


		public unsafe bool Initialized
		{
			get
			{
				return NativeModule.IsInitialized(this.m_pMbEngine);
			}
		}

		public unsafe string WorkingDirectory
		{
			get
			{
				return NativeModule.GetWorkingDirectory(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetWorkingDirectory(this.m_pMbEngine, value);
			}
		}

		/// <summary>
		/// True by default; FinishSimulation writes the results file only when it is set or forced.
		/// </summary>
		public unsafe bool WriteOutput
		{
			set
			{
				NativeModule.SetWriteOutput(this.m_pMbEngine, value);
			}
		}

		public unsafe int NumberOfNetworkElements
		{
			get
			{
				return NativeModule.GetNumberOfNetworkElements(this.m_pMbEngine);
			}
		}

		public unsafe int NumberOfObjects
		{
			get
			{
				return NativeModule.GetNumberOfObjects(this.m_pMbEngine);
			}
		}

		/// <summary>
		/// Run reads this once, as the time of the first step.
		/// </summary>
		public unsafe DateTime SimulationStart
		{
			get
			{
				return NativeModule.GetSimulationStart(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetSimulationStart(this.m_pMbEngine, value);
			}
		}

		/// <summary>
		/// Run reads this again at every loop test, so the value at each test decides when the loop
		/// stops.
		/// </summary>
		public unsafe DateTime SimulationEnd
		{
			get
			{
				return NativeModule.GetSimulationEnd(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetSimulationEnd(this.m_pMbEngine, value);
			}
		}

		public unsafe DateTime TimeOfForecast
		{
			get
			{
				return NativeModule.GetTimeOfForecast(this.m_pMbEngine);
			}
		}

		/// <summary>
		/// GetCurrTimeStepInfo also reports this as the current step length.
		/// </summary>
		public unsafe double TimeStep
		{
			get
			{
				return NativeModule.GetTimeStep(this.m_pMbEngine);
			}
		}

		public unsafe int StochasticPeriod
		{
			get
			{
				return NativeModule.GetStochasticPeriod(this.m_pMbEngine);
			}
		}

		public unsafe int NumberOfTimeSteps
		{
			get
			{
				return NativeModule.GetNumberOfTimeSteps(this.m_pMbEngine);
			}
		}

		/// <summary>
		/// Controls console output in ShowStatus and ShowAnyWarnings. RunAll sets it from its
		/// argument.
		/// </summary>
		public unsafe bool Silent
		{
			get
			{
				return NativeModule.GetSilent(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetSilent(this.m_pMbEngine, value);
			}
		}

		public unsafe OptimizationModes OptimizationMode
		{
			get
			{
				return NativeModule.GetOptimizationMode(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetOptimizationMode(this.m_pMbEngine, value);
			}
		}

		public unsafe string SimulationDescription
		{
			get
			{
				return NativeModule.GetSimulationDescription(this.m_pMbEngine);
			}
			set
			{
				NativeModule.SetSimulationDescription(this.m_pMbEngine, value);
			}
		}

		/// <summary>
		/// Hands out the object at a native index bound to its own native block, or null for -1.
		/// </summary>
		private unsafe ModelObject ObjectAt(int idx)
		{
			// Any negative index gives null, so callers turn a failed lookup into null by passing
			// -1.
			if (idx < 0)
			{
				return null;
			}
			return new ModelObject(this.m_pMbEngine, idx);
		}

		/// <summary>
		/// A string goes to FindObject, and a negative result becomes null. An int at or above
		/// NumberOfObjects becomes -1: with 5 objects, index 4 gives the last object and 5 gives
		/// null. Null or any other type throws ArgumentException.
		/// </summary>
		public unsafe ModelObject GetModelObject(object UserDefNameOrIDNameOrZeroBasedIndex)
		{
			if (UserDefNameOrIDNameOrZeroBasedIndex is string name)
			{
				return this.ObjectAt(NativeModule.FindObject(this.m_pMbEngine, name));
			}
			if (UserDefNameOrIDNameOrZeroBasedIndex is int index)
			{
				return this.ObjectAt(index < this.NumberOfObjects ? index : -1);
			}
			throw new ArgumentException("An object is named by a string or a zero-based integer index.", nameof(UserDefNameOrIDNameOrZeroBasedIndex));
		}

		/// <summary>
		/// The int that CreateTemplate returns is used as an object index, and a negative value
		/// gives null.
		/// </summary>
		public unsafe ModelObject GetTemplateModelObject(NativeHandle* objType)
		{
			return this.ObjectAt(NativeModule.CreateTemplate(this.m_pMbEngine, objType));
		}

		/// <summary>
		/// Only NodeObject's Idx reaches the native call, and its result is mapped through
		/// ObjectAt.
		/// </summary>
		public unsafe ModelObject GetIthRuleForNode(ModelObject NodeObject, int iRelativeZeroBased, bool bWhereNodeIsUpstream, bool bWhereNodeIsDownstream)
		{
			return this.ObjectAt(NativeModule.GetIthRuleForNode(this.m_pMbEngine, NodeObject.Idx, iRelativeZeroBased, bWhereNodeIsUpstream, bWhereNodeIsDownstream));
		}

		/// <summary>
		/// Writes one status line unless Silent; returns the number of saved time steps.
		/// </summary>
		public unsafe int ShowStatus()
		{
			if (!this.Silent)
			{
				Console.WriteLine(NativeModule.GetStatusLine(this.m_pMbEngine));
			}
			return NativeModule.GetSavedSteps(this.m_pMbEngine);
		}

		/// <summary>
		/// Writes each warning unless Silent; returns their count.
		/// </summary>
		public int ShowAnyWarnings()
		{
			// The warnings are fetched before the Silent check, so the count is correct in silent
			// mode too.
			IProblemReport[] warnings = this.GetWarnings();
			if (!this.Silent)
			{
				foreach (IProblemReport warning in warnings)
				{
					Console.WriteLine(warning.Message);
				}
			}
			return warnings.Length;
		}

		/// <summary>
		/// Loads the model file; a failure raises ModelLoadException naming the line.
		/// </summary>
		public unsafe void Initialize(string WorkingDirectory, string MSAccessFileName)
		{
			NativeModule.Initialize(this.m_pMbEngine, WorkingDirectory, MSAccessFileName);
		}

		public unsafe void SetSimulationOptions(WqSimulationModes wqMode, bool bGroundwater)
		{
			NativeModule.SetSimulationOptions(this.m_pMbEngine, wqMode, bGroundwater);
		}

		public unsafe void SetOutputUnitsUS(bool bUS)
		{
			NativeModule.SetOutputUnitsUS(this.m_pMbEngine, bUS);
		}

		/// <summary>
		/// Passes SimStart both as the start and as the time of forecast, with a stochastic period
		/// of 0 years.
		/// </summary>
		public void SetBasicSimulationTiming(DateTime SimStart, DateTime SimEnd, double TimeStepInSeconds)
		{
			this.SetSimulationTiming(SimStart, SimStart, SimEnd, TimeStepInSeconds, 0);
		}

		public unsafe void SetSimulationTiming(DateTime SimStart, DateTime TimeOfForecast, DateTime SimEnd, double TimeStepInSeconds, int StochasticPeriodInYears)
		{
			NativeModule.SetSimulationTiming(this.m_pMbEngine, SimStart, TimeOfForecast, SimEnd, TimeStepInSeconds, StochasticPeriodInYears);
		}

		public unsafe DateTime RestoreFromHotstartFile(DateTime DesiredTime, string HotStartSubDirectory, bool bExactTime)
		{
			return NativeModule.RestoreFromHotstartFile(this.m_pMbEngine, DesiredTime, HotStartSubDirectory, bExactTime);
		}

		public void Simulate()
		{
			this.Run(false);
		}

		/// <summary>
		/// Steps from the initial state through the simulation period, saving results, then finishes.
		/// </summary>
		private unsafe void Run(bool bForceWrite)
		{
			// ResetRun comes before SimulationStart is read, so each call of Run begins with it.
			NativeModule.ResetRun(this.m_pMbEngine);
			// The first step time is SimulationStart, and each later one is whatever
			// AdvanceTimeStep(true) returns. When start equals end no step runs, but
			// FinishSimulation still does.
			for (DateTime time = this.SimulationStart; time < this.SimulationEnd; time = this.AdvanceTimeStep(true))
			{
				this.SimulateTimeStep(time);
			}
			this.FinishSimulation(bForceWrite);
		}

		/// <summary>
		/// Returns false when the model does not load; the failure is kept as a warning.
		/// </summary>
		public unsafe bool RunAll(string Directory, string MSAccessFileName, bool Silent, bool RegressionTest)
		{
			this.Silent = Silent;
			try
			{
				this.Initialize(Directory, MSAccessFileName);
			}
			catch (ModelLoadException e)
			{
				NativeModule.AddWarning(this.m_pMbEngine, e.Message);
				this.ShowAnyWarnings();
				return false;
			}
			// RegressionTest becomes bForceWrite.
			this.Run(RegressionTest);
			return true;
		}

		/// <summary>
		/// Returns true when the run raised no warning.
		/// </summary>
		public bool Optimize(OptimizationModes OptimMode)
		{
			// Success is judged only by the warning count after the run.
			this.OptimizationMode = OptimMode;
			this.Simulate();
			return this.GetWarnings().Length == 0;
		}

		public unsafe void RememberForHotstart(bool bToFile)
		{
			NativeModule.RememberForHotstart(this.m_pMbEngine, bToFile);
		}

		public unsafe void SimulateTimeStep(DateTime StepStart)
		{
			NativeModule.SimulateTimeStep(this.m_pMbEngine, StepStart);
		}

		/// <summary>
		/// Both pointers must refer to writable storage. The time comes from the native current
		/// time and the length from TimeStep.
		/// </summary>
		public unsafe void GetCurrTimeStepInfo(DateTime* CurrTimeStep, double* CurrTimeStepLength)
		{
			*CurrTimeStep = NativeModule.GetCurrentTime(this.m_pMbEngine);
			*CurrTimeStepLength = this.TimeStep;
		}

		public unsafe DateTime AdvanceTimeStep(bool bSaveResults)
		{
			return NativeModule.AdvanceTimeStep(this.m_pMbEngine, bSaveResults);
		}

		public unsafe void FinishSimulation(bool bForceWrite)
		{
			NativeModule.FinishSimulation(this.m_pMbEngine, bForceWrite);
		}

		/// <summary>
		/// Sets the record in effect at When; an unknown object or series raises ArgumentException.
		/// </summary>
		public unsafe void SetInputTimeSeriesValue(string ObjectUserDefNameOrIDName, string TSAbsOrRelativeFileName, string TSItemName, DateTime When, double valueInUserUnits)
		{
			// ToMbDouble turns a NaN value into -1E-30 before the native call.
			NativeModule.SetInputTimeSeriesValue(this.m_pMbEngine, ObjectUserDefNameOrIDName, TSAbsOrRelativeFileName, TSItemName, When, ModelObject.ToMbDouble(valueInUserUnits));
		}

		public unsafe IProblemReport[] GetWarnings()
		{
			// Each native message becomes a ProblemReport. No messages gives an empty array, which
			// Optimize counts as success.
			return Array.ConvertAll(NativeModule.GetWarningMessages(this._GetWarnings()), message => (IProblemReport)new ProblemReport(message));
		}
	}
}
