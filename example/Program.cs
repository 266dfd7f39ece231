using System;
using System.IO;
using LANNOLOR.MikeBasin.Engine;

// Runs the model in model/ and prints each object's average results over the run, then the warnings.
using Engine engine = new Engine();
engine.WriteOutput = false;
engine.Initialize(Path.Combine(AppContext.BaseDirectory, "model"), "basin.txt");
engine.Simulate();
engine.ShowStatus();
for (int i = 0; i < engine.NumberOfObjects; i++)
{
	using ModelObject modelObject = engine.GetModelObject(i);
	modelObject.GetBasicInfo(out int type, out int id, out string name);
	for (int result = 0; modelObject.GetResultSpecs(result, out string item, out int dataType, out int unit); result++)
	{
		Console.WriteLine($"{name}: average {item} {modelObject.GetAverageResult(result, engine.SimulationStart, engine.SimulationEnd):0.###} ({(unit == 1 ? "m3/s" : "m3")})");
	}
}
engine.ShowAnyWarnings();
