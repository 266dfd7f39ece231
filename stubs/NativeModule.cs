// Stand-in for the native engine module, which is not in the repository: native memory, native
// value copies, the engine state block and the calls that reach the stand-in engine (MbEngine) and
// its model objects. Each call takes the native pointer first; a null engine state throws
// NativeInitException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.MikeBasin.MBMHydroAdapter;

internal static unsafe class NativeModule
{
	public static void* Allocate(ulong size) => (void*)Marshal.AllocHGlobal((nint)size);

	public static void Free(void* p) => Marshal.FreeHGlobal((IntPtr)p);

	public static void Assign<T>(T* pThis, T* other) where T : unmanaged => Buffer.MemoryCopy(other, pThis, sizeof(T), sizeof(T));

	public static void Destroy<T>(T* pThis) where T : unmanaged => new Span<byte>(pThis, sizeof(T)).Clear();

	public static void Release<T>(T* pThis) where T : unmanaged => Destroy(pThis);

	public static void Initialize(NativeBuffer32* pThis, bool flag, ulong length) => Destroy(pThis);

	/// <summary>
	/// The block holds a handle to the engine, then the warnings block with a handle to its warnings.
	/// </summary>
	public static NativeEngineState1696* ConstructEngineState(NativeEngineState1696* p)
	{
		Destroy(p);
		MbEngine engine = new MbEngine();
		((IntPtr*)p)[0] = GCHandle.ToIntPtr(GCHandle.Alloc(engine));
		((IntPtr*)p)[1] = GCHandle.ToIntPtr(GCHandle.Alloc(engine.Warnings));
		return p;
	}

	public static void DestructEngineState(NativeEngineState1696* p)
	{
		GCHandle.FromIntPtr(((IntPtr*)p)[0]).Free();
		GCHandle.FromIntPtr(((IntPtr*)p)[1]).Free();
		Destroy(p);
	}

	public static MbEngine State(NativeEngineState1696* p)
	{
		if (p == null)
		{
			throw new NativeInitException();
		}
		return (MbEngine)GCHandle.FromIntPtr(*(IntPtr*)p).Target;
	}

	public static void OpenMiLinkable(NativeEngineState1696* p) => State(p).OpenMi = true;

	public static NativeState928* GetWarnings(NativeEngineState1696* p)
	{
		State(p);
		return (NativeState928*)((IntPtr*)p + 1);
	}

	public static string[] GetWarningMessages(NativeState928* w) => ((List<string>)GCHandle.FromIntPtr(*(IntPtr*)w).Target).ToArray();

	public static void AddWarning(NativeEngineState1696* p, string message) => State(p).Warnings.Add(message);

	// Settings and the loaded model.
	public static void Initialize(NativeEngineState1696* p, string directory, string fileName) => State(p).Load(directory, fileName);

	public static bool IsInitialized(NativeEngineState1696* p) => State(p).Initialized;

	public static string GetWorkingDirectory(NativeEngineState1696* p) => State(p).WorkingDirectory;

	public static void SetWorkingDirectory(NativeEngineState1696* p, string value) => State(p).WorkingDirectory = value;

	public static void SetWriteOutput(NativeEngineState1696* p, bool value) => State(p).WriteOutput = value;

	public static int GetNumberOfObjects(NativeEngineState1696* p) => State(p).Network.Count();

	public static int GetNumberOfNetworkElements(NativeEngineState1696* p) => State(p).Network.Count(o => o.Type != ObjectTypes.Catchment && o.Type != ObjectTypes.Rule);

	public static DateTime GetSimulationStart(NativeEngineState1696* p) => State(p).Start;

	public static void SetSimulationStart(NativeEngineState1696* p, DateTime value) => State(p).Start = value;

	public static DateTime GetSimulationEnd(NativeEngineState1696* p) => State(p).End;

	public static void SetSimulationEnd(NativeEngineState1696* p, DateTime value) => State(p).End = value;

	public static DateTime GetTimeOfForecast(NativeEngineState1696* p) => State(p).Forecast;

	public static double GetTimeStep(NativeEngineState1696* p) => State(p).TimeStep;

	public static int GetStochasticPeriod(NativeEngineState1696* p) => State(p).StochasticPeriod;

	public static int GetNumberOfTimeSteps(NativeEngineState1696* p) => State(p).NumberOfTimeSteps;

	public static bool GetSilent(NativeEngineState1696* p) => State(p).Silent;

	public static void SetSilent(NativeEngineState1696* p, bool value) => State(p).Silent = value;

	public static OptimizationModes GetOptimizationMode(NativeEngineState1696* p) => State(p).OptimizationMode;

	public static void SetOptimizationMode(NativeEngineState1696* p, OptimizationModes value) => State(p).OptimizationMode = value;

	public static string GetSimulationDescription(NativeEngineState1696* p) => State(p).Description;

	public static void SetSimulationDescription(NativeEngineState1696* p, string value) => State(p).Description = value;

	public static void SetSimulationOptions(NativeEngineState1696* p, WqSimulationModes wqMode, bool groundwater)
	{
		State(p).WqMode = wqMode;
		State(p).Groundwater = groundwater;
	}

	public static void SetOutputUnitsUS(NativeEngineState1696* p, bool us) => State(p).US = us;

	public static void SetSimulationTiming(NativeEngineState1696* p, DateTime start, DateTime forecast, DateTime end, double timeStep, int stochasticPeriod)
	{
		MbEngine engine = State(p);
		engine.Start = start;
		engine.Forecast = forecast;
		engine.End = end;
		engine.TimeStep = timeStep;
		engine.StochasticPeriod = stochasticPeriod;
	}

	// Running.
	public static void ResetRun(NativeEngineState1696* p) => State(p).Reset();

	public static void SimulateTimeStep(NativeEngineState1696* p, DateTime stepStart) => State(p).Step(stepStart);

	public static DateTime GetCurrentTime(NativeEngineState1696* p) => State(p).CurrentTime;

	public static DateTime AdvanceTimeStep(NativeEngineState1696* p, bool saveResults) => State(p).Advance(saveResults);

	public static void FinishSimulation(NativeEngineState1696* p, bool forceWrite) => State(p).Finish(forceWrite);

	public static void RememberForHotstart(NativeEngineState1696* p, bool toFile) => State(p).Remember(toFile);

	public static DateTime RestoreFromHotstartFile(NativeEngineState1696* p, DateTime desired, string subDirectory, bool exact) => State(p).Restore(desired, subDirectory, exact);

	public static string GetStatusLine(NativeEngineState1696* p) => State(p).Status();

	public static int GetSavedSteps(NativeEngineState1696* p) => State(p).Saved.Count;

	public static void SetInputTimeSeriesValue(NativeEngineState1696* p, string name, string file, string item, DateTime when, double value)
	{
		MbEngine engine = State(p);
		MbObject o = engine.Find(name) ?? throw new ArgumentException("No object named '" + name + "'", nameof(name));
		MbInput input = o.Inputs.FirstOrDefault(i => i.Times != null && i.Item == item && i.FullPath == System.IO.Path.GetFullPath(file, engine.Folder))
			?? throw new ArgumentException("'" + name + "' reads no time series " + file + ":" + item, nameof(file));
		input.Values[input.Address(when, null)[0]] = value;
	}

	// Model objects: the 144-byte block holds the engine pointer and the object's index.
	public static int FindObject(NativeEngineState1696* p, string name) => State(p).Objects.IndexOf(State(p).Find(name));

	public static int CreateTemplate(NativeEngineState1696* p, NativeHandle* objType)
	{
		MbEngine engine = State(p);
		engine.Objects.Add(new MbObject((ObjectTypes)(*(long*)objType), null, engine.WorkingDirectory));
		return engine.Objects.Count - 1;
	}

	public static int GetIthRuleForNode(NativeEngineState1696* p, int node, int i, bool upstream, bool downstream)
	{
		List<MbObject> objects = State(p).Objects;
		MbObject rule = objects.Where(o => o.Type == ObjectTypes.Rule && !o.Template && (upstream && o.From == objects[node] || downstream && o.To == objects[node])).ElementAtOrDefault(i);
		return rule == null ? -1 : objects.IndexOf(rule);
	}

	public static NativeModel144* CreateModelAccess(NativeEngineState1696* p, int idx)
	{
		State(p);
		NativeModel144* access = (NativeModel144*)Allocate(144);
		Destroy(access);
		*(NativeEngineState1696**)access = p;
		((long*)access)[1] = idx;
		return access;
	}

	private static MbEngine EngineOf(NativeModel144* access) => State(*(NativeEngineState1696**)access);

	private static MbObject Object(NativeModel144* access) => EngineOf(access).Objects[(int)((long*)access)[1]];

	public static void GetObjectInfo(NativeModel144* access, out ObjectTypes type, out string name, out string category, out int id, out int featureId, out RuleTypes rule)
	{
		MbObject o = Object(access);
		type = o.Type;
		name = o.Name;
		category = o.Category;
		id = o.ID;
		featureId = o.FeatureID;
		rule = o.Rule;
	}

	public static int FindResultIndex(NativeModel144* access, string name) => Array.IndexOf(MbObject.ResultNames[(int)Object(access).Type], name);

	/// <summary>
	/// Codes: data type 1 discharge, 2 volume; unit 1 m3/s, 2 ft3/s, 3 m3, 4 ft3.
	/// </summary>
	public static bool GetResultSpecs(NativeModel144* access, int index, out string name, out int dataType, out int unit)
	{
		string[] names = MbObject.ResultNames[(int)Object(access).Type];
		name = index >= 0 && index < names.Length ? names[index] : null;
		dataType = name == "Storage" ? 2 : 1;
		unit = dataType * 2 - 1 + (EngineOf(access).US ? 1 : 0);
		return name != null;
	}

	public static double GetCurrentResult(NativeModel144* access, int index) => EngineOf(access).Output(Object(access).Current[index]);

	public static double GetAverageResult(NativeModel144* access, int index, DateTime start, DateTime end) => EngineOf(access).Average(Object(access), index, start, end);

	public static int FindInputIndex(NativeModel144* access, string field, string item) => Object(access).FindInputIndex(field, item);

	/// <summary>
	/// Units: 1 m3/s, 3 m3, 5 none (ReturnFraction, data type fraction).
	/// </summary>
	public static bool GetInputSpecs(NativeModel144* access, int index, out string field, out string item, out string displayName, out int unit, out string description)
	{
		MbInput input = Object(access).Inputs.ElementAtOrDefault(index);
		field = displayName = input?.Name;
		item = input?.Item;
		unit = input == null ? 0 : input.Name == "ReturnFraction" ? 5 : input.Name == "Capacity" || input.Name == "InitialStorage" ? 3 : 1;
		description = input?.Description;
		return input != null;
	}

	public static double GetInputOriginalValue(NativeModel144* access, int index, object first, object end)
	{
		MbInput input = Object(access).Inputs[index];
		int[] values = input.Address(first, end);
		return values.Length > 0 ? values.Average(i => input.Original[i]) : MbObject.Missing;
	}

	public static void SetInput(NativeModel144* access, int index, object first, object end, double value)
	{
		MbInput input = Object(access).Inputs[index];
		foreach (int i in input.Address(first, end))
		{
			input.Values[i] = value;
		}
	}

	public static bool GetOverwritableVariableSpecs(NativeModel144* access, int index, out string name, out ValueType dataType, out ValueType unit)
	{
		MbObject o = Object(access);
		name = index == 0 && o.OverwritableCount > 0 ? o.Inputs[MbObject.OverwritableInput[(int)o.Type]].Name : null;
		dataType = 1;
		unit = 1;
		return name != null;
	}

	public static void OverwriteVariableInComingTimeStep(NativeModel144* access, int index, double value)
	{
		MbObject o = Object(access);
		o.Overwrite = index == 0 && o.OverwritableCount > 0 ? value : throw new ArgumentOutOfRangeException(nameof(index));
	}
}
