/*
 * Runs the Engine and ModelObject wrappers end to end on the small Basin model, written to a fresh
 * temporary folder for each test. Each test loads the model through WriteModel or Load, drives the
 * engine through loading, settings, stepping, hotstarts, warnings or output, and checks the
 * results against a water balance worked by hand from the Basin text. Tests that check printed
 * text capture the console through Output.
 */
using System;
using System.IO;
using System.Linq;
using LANNOLOR.MikeBasin.Common;
using Xunit;

namespace LANNOLOR.MikeBasin.Engine.Tests
{
	/// <summary>
	/// One class, so that the tests that read standard output do not run side by side.
	/// </summary>
	public class EngineTests
	{
		// Per day: C1 10; U1 demands 4, then 12 from Jan 3 (N1 has only 10); R1 starts at 10 days of
		// 1 m3/s, holds at most 11, releases 5 and spills the rest to N2, which also gets half of
		// what U1 used (0.4 in December).
		private const string Basin = @"# test basin
Simulation;Start=2000-01-01;End=2000-01-04;TimeStep=86400;Description=Test basin
Catchment;1;11;C1;Hills;Runoff=10;Down=N1
Node;1;21;N1;;Down=Link 1
Link;1;31;L1;;Down=R1
Reservoir;1;41;R1;;Capacity=950400;InitialStorage=864000;Release=5;Down=N2
Node;2;22;N2;

WaterUser;1;51;U1;Town;Demand=demand.csv:Demand;ReturnFraction=0.5,0.5,0.5,0.5,0.5,0.5,0.5,0.5,0.5,0.5,0.5,0.4
Rule;1;61;S1;;Rule=Supply;From=N1;To=U1
Rule;2;62;Ret1;;Rule=Return;From=U1;To=Node 2
";

		private static readonly DateTime Jan1 = new DateTime(2000, 1, 1), Jan2 = Jan1.AddDays(1), Jan3 = Jan1.AddDays(2);

		/// <summary>
		/// Each call makes its own random temporary folder, so results files and Hotstart folders
		/// from different tests never meet. demand.csv sits beside basin.txt because the Demand
		/// input names it by a relative path.
		/// </summary>
		private static string WriteModel(string model)
		{
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			File.WriteAllText(Path.Combine(folder, "basin.txt"), model);
			File.WriteAllText(Path.Combine(folder, "demand.csv"), "Time,Demand\n2000-01-01,4\n2000-01-03,12\n");
			return folder;
		}

		private static Engine Load(out string folder)
		{
			folder = WriteModel(Basin);
			Engine engine = new Engine();
			engine.Initialize(folder, "basin.txt");
			return engine;
		}

		/// <summary>
		/// Console.Out is restored in finally, so an action that throws, such as a failing assert,
		/// does not leave the console redirected for later tests.
		/// </summary>
		private static string Output(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return writer.ToString();
		}

		[Fact]
		public void EngineLoadsAModelAndDisposesTwice()
		{
			string folder = WriteModel(Basin);
			Engine engine = new Engine(true);
			engine.Initialize(folder, "basin.txt");
			Assert.True(engine.Initialized);
			Assert.Equal(folder, engine.WorkingDirectory);
			// Eight objects are declared in Basin; the five network elements leave out the
			// catchment and the two rules.
			Assert.Equal(8, engine.NumberOfObjects);
			Assert.Equal(5, engine.NumberOfNetworkElements);
			Assert.Equal(Jan1, engine.SimulationStart);
			Assert.Equal(Jan1.AddDays(3), engine.SimulationEnd);
			Assert.Equal(86400, engine.TimeStep);
			// Jan 1 to Jan 4 at 86400 s gives three steps.
			Assert.Equal(3, engine.NumberOfTimeSteps);
			Assert.Equal("Test basin", engine.SimulationDescription);
			// An engine constructed with true is expected to report itself OpenMI linkable in its
			// status; the plain engine below is not.
			Assert.Contains("OpenMI", Output(() => engine.ShowStatus()));
			engine.Dispose();
			// A second Dispose must not throw, and after disposal any call that needs the engine
			// state throws NativeInitException.
			engine.Dispose();
			Assert.Throws<NativeInitException>(() => engine.Simulate());
			using Engine plain = new Engine();
			// A failed load wraps the file error and leaves the engine uninitialized.
			ModelLoadException missing = Assert.Throws<ModelLoadException>(() => plain.Initialize(folder, "missing.txt"));
			Assert.IsType<FileNotFoundException>(missing.InnerException);
			Assert.False(plain.Initialized);
			Assert.DoesNotContain("OpenMI", Output(() => plain.ShowStatus()));
		}

		[Theory]
		[InlineData("Node;1;1;A;;Down=B", "line 1: unknown name 'B'")]
		[InlineData("Pump;1;1;P;", "line 1: unknown type 'Pump'")]
		[InlineData("# two nodes\nNode;1;1;A;;Down=B\nNode;2;2;B;;Down=Node 1", "line 2: a cycle passes through Node 1")]
		[InlineData("Catchment;1;1;C;;Runoff=demand.csv:Flow", "line 1: no item 'Flow' in demand.csv")]
		[InlineData("Catchment;1;1;C;;Runof=1", "line 1: unknown key 'Runof' for Catchment")]
		[InlineData("Simulation;Start=2000-13-01", "line 1: String '2000-13-01' was not recognized as a valid DateTime.")]
		public void LoadErrorsNameTheLine(string model, string message)
		{
			using Engine engine = new Engine();
			Assert.Equal("basin.txt " + message, Assert.Throws<ModelLoadException>(() => engine.Initialize(WriteModel(model), "basin.txt")).Message);
			Assert.False(engine.Initialized);
		}

		[Fact]
		public void SettingsChangeTimingAndOptions()
		{
			using Engine engine = Load(out string folder);
			// Two days at 7200 s give 172800 / 7200 = 24 steps.
			engine.SetSimulationTiming(Jan1, Jan2, Jan3, 7200, 2);
			Assert.Equal(Jan2, engine.TimeOfForecast);
			Assert.Equal(2, engine.StochasticPeriod);
			Assert.Equal(24, engine.NumberOfTimeSteps);
			// Jan 2 to Jan 3 01:00 is 25 hours; at 3 hours that is 8.33 steps, rounded up to 9.
			// The asserts expect the forecast to follow the new start and the stochastic period to
			// fall back to 0.
			engine.SetBasicSimulationTiming(Jan2, Jan3.AddHours(1), 3 * 3600);
			Assert.Equal(Jan2, engine.TimeOfForecast);
			Assert.Equal(0, engine.StochasticPeriod);
			Assert.Equal(9, engine.NumberOfTimeSteps);
			engine.SimulationEnd = Jan3;
			// The 3-hour step is kept, so Jan 1 to Jan 3 gives 48 / 3 = 16 steps.
			engine.SimulationStart = Jan1;
			Assert.Equal(16, engine.NumberOfTimeSteps);
			engine.SetSimulationOptions(WqSimulationModes.WaterQuality, true);
			engine.SimulationDescription = "changed";
			Assert.StartsWith("changed: 2000-01-01 00:00:00, step 0 of 16, WaterQuality, groundwater, SI units", Output(() => engine.ShowStatus()));
		}

		[Fact]
		public void ObjectsAreFoundByNameIDNameAndIndex()
		{
			using Engine engine = Load(out string folder);
			ModelObject user = engine.GetModelObject("U1");
			user.GetExtendedInfo(out ObjectTypes type, out string name, out string category, out int id, out int featureID, out RuleTypes ruleType);
			Assert.Equal((ObjectTypes.WaterUser, "U1", "Town", 1, 51, RuleTypes.NoRule), (type, name, category, id, featureID, ruleType));
			// WaterUser is the fourth enum member, so its int value is 3.
			engine.GetModelObject("WaterUser 1").GetBasicInfo(out int typeAsInt, out id, out name);
			Assert.Equal((3, 1, "U1"), (typeAsInt, id, name));
			// Indexes follow file order: C1 0, N1 1, L1 2, R1 3, N2 4, U1 5.
			engine.GetModelObject(5).GetBasicInfo(out typeAsInt, out id, out name);
			Assert.Equal("U1", name);
			Assert.Null(engine.GetModelObject("U9"));
			Assert.Null(engine.GetModelObject(8));
			// A double is taken neither as a name nor as an index.
			Assert.Throws<ArgumentException>(() => engine.GetModelObject(5.0));
			user.Dispose();
			user.Dispose();

			ModelObject n1 = engine.GetModelObject("N1"), n2 = engine.GetModelObject("Node 2");
			// Going by these asserts, the upstream flag matches rules that leave the node (S1 from
			// N1), and the downstream flag matches rules that reach it (Ret1 to Node 2).
			engine.GetIthRuleForNode(n1, 0, true, false).GetExtendedInfo(out type, out name, out category, out id, out featureID, out ruleType);
			Assert.Equal(("S1", RuleTypes.Supply), (name, ruleType));
			engine.GetIthRuleForNode(n2, 0, true, true).GetExtendedInfo(out type, out name, out category, out id, out featureID, out ruleType);
			Assert.Equal(("Ret1", RuleTypes.Return), (name, ruleType));
			Assert.Null(engine.GetIthRuleForNode(n1, 0, false, true));
			Assert.Null(engine.GetIthRuleForNode(n1, 1, true, true));

			unsafe
			{
				long reservoir = (long)ObjectTypes.Reservoir;
				// The object type is handed over as a pointer to a long that holds the enum value.
				ModelObject template = engine.GetTemplateModelObject((NativeHandle*)&reservoir);
				template.GetBasicInfo(out typeAsInt, out id, out name);
				Assert.Equal(4, typeAsInt);
				Assert.Equal(0, template.GetInputOriginalValue(template.FindInputIndex("Capacity", null), null, null));
			}
			// The template is neither counted nor found by its IDName.
			Assert.Equal(8, engine.NumberOfObjects);
			Assert.Null(engine.GetModelObject("Reservoir 0"));
		}

		[Fact]
		public void SimulateGivesTheHandWorkedBalance()
		{
			using Engine engine = Load(out string folder);
			ModelObject r1 = engine.GetModelObject("R1"), u1 = engine.GetModelObject("U1"), n2 = engine.GetModelObject("N2");
			// Before any step the result is missing, which the wrapper gives as NaN.
			Assert.True(double.IsNaN(r1.GetCurrentResult("Flow")));
			engine.Simulate();
			Assert.Equal(10, engine.GetModelObject("C1").GetCurrentResult(0));
			// On Jan 1 and Jan 2, N1 passes 10 - 4 = 6 after the supply; on Jan 3, U1 takes all
			// 10.
			Assert.Equal(new[] { 6.0, 6, 0 }, new[] { Jan1, Jan2, Jan3 }.Select(day => engine.GetModelObject("L1").GetDayResult("Flow", day)));
			// On Jan 2, R1 holds 6 + 11 = 17 days' worth, releases 5, keeps 11 and spills 1,
			// giving 6. On Jan 3 it has 0 + 11, releases 5 and keeps 6 days, which is 518400 m3.
			Assert.Equal(new[] { 5.0, 6, 5 }, new[] { Jan1, Jan2, Jan3 }.Select(day => r1.GetDayResult("Flow", day)));
			Assert.Equal(new[] { 950400.0, 950400, 518400 }, new[] { Jan1, Jan2, Jan3 }.Select(day => r1.GetDayResult("Storage", day)));
			// N2 receives R1's flow plus half of U1's supply: 5 + 2, 6 + 2 and 5 + 5.
			Assert.Equal(new[] { 7.0, 8, 10 }, new[] { Jan1, Jan2, Jan3 }.Select(day => n2.GetDayResult("Flow", day)));
			Assert.Equal((10, 2), (u1.GetCurrentResult("Supply"), u1.GetCurrentResult("Deficit")));
			Assert.Equal(10, engine.GetModelObject("S1").GetCurrentResult("Flow"));
			Assert.Equal(5, engine.GetModelObject("Ret1").GetCurrentResult("Flow"));
			// Jan 1 12:00 to Jan 3 covers half of Jan 1 at 5 and all of Jan 2 at 6, giving (2.5 +
			// 6) / 1.5.
			Assert.Equal(8.5 / 1.5, r1.GetAverageResult("Flow", Jan1.AddHours(12), Jan3), 9);
			// The January supply averages the three saved days: (4 + 4 + 10) / 3 = 6.
			Assert.Equal(6, u1.GetMonthResult("Supply", Jan1));
			// A period with no saved steps gives NaN.
			Assert.True(double.IsNaN(r1.GetAverageResult("Flow", Jan1.AddYears(1), Jan2.AddYears(1))));
			Assert.Throws<ArgumentException>(() => r1.GetCurrentResult(1.0));
			string[] results = File.ReadAllLines(Path.Combine(folder, "basin.txt.results.csv"));
			Assert.Equal("Time,C1:Flow,N1:Flow,L1:Flow,R1:Flow,R1:Storage,N2:Flow,U1:Supply,U1:Deficit,S1:Flow,Ret1:Flow", results[0]);
			// This row is the third saved step, Jan 3.
			Assert.Equal("2000-01-03 00:00:00,10,0,0,5,518400,10,10,2,10,5", results[3]);

			engine.SetOutputUnitsUS(true);
			Assert.Equal(518400 * 35.3146667, r1.GetCurrentResult(1), 6);
			Assert.True(r1.GetResultSpecs(1, out string item, out int dataType, out int unit));
			// Data type 2 marks a volume, and unit code 4 is the US volume unit.
			Assert.Equal(("Storage", 2, 4), (item, dataType, unit));
			Assert.False(r1.GetResultSpecs(2, out item, out dataType, out unit));

			// The asserts expect Optimize to return false while still setting the optimization
			// mode.
			Assert.False(engine.Optimize(OptimizationModes.Optimizing));
			Assert.Equal(OptimizationModes.Optimizing, engine.OptimizationMode);
		}

		[Fact]
		public void RunAllLoadsAndSimulates()
		{
			string folder = WriteModel(Basin);
			using Engine engine = new Engine();
			engine.WriteOutput = false;
			// The last argument makes RunAll write results even though WriteOutput is false: a
			// header plus three rows.
			Assert.True(engine.RunAll(folder, "basin.txt", true, true));
			Assert.Equal(4, File.ReadAllLines(Path.Combine(folder, "basin.txt.results.csv")).Length);
			// The asserts expect ShowStatus to return 3 after a full three-step run.
			Assert.Equal(3, engine.ShowStatus());
			File.Delete(Path.Combine(folder, "basin.txt.results.csv"));
			Assert.True(engine.RunAll(folder, "basin.txt", true, false));
			Assert.False(File.Exists(Path.Combine(folder, "basin.txt.results.csv")));
			// A failed RunAll returns false, prints the error and leaves exactly one warning.
			Assert.Contains("missing.txt", Output(() => Assert.False(engine.RunAll(folder, "missing.txt", false, false))));
			Assert.Single(engine.GetWarnings());
		}

		[Fact]
		public void SteppingUsesOverwritesAndChangedInputsForTheComingStep()
		{
			using Engine engine = Load(out string folder);
			ModelObject u1 = engine.GetModelObject("U1"), r1 = engine.GetModelObject("R1");
			Assert.True(u1.GetOverwritableVariableSpecs(0, out string variable, out ValueType dataType, out ValueType unit));
			// Only Demand can be overwritten for a water user, so index 1 has no specs.
			Assert.Equal(("Demand", 1, 1), (variable, (int)dataType, (int)unit));
			Assert.False(u1.GetOverwritableVariableSpecs(1, out variable, out dataType, out unit));
			// The overwrite lasts one step only: Jan 1 supplies 1, and Jan 2 goes back to the
			// demand of 4.
			u1.OverwriteVariableInComingTimeStep(0, 1);
			engine.SimulateTimeStep(Jan1);
			Assert.Equal(1, u1.GetCurrentResult("Supply"));
			Assert.Equal(Jan2, engine.AdvanceTimeStep(true));
			unsafe
			{
				DateTime current;
				double length;
				engine.GetCurrTimeStepInfo(&current, &length);
				Assert.Equal((Jan2, 86400.0), (current, length));
			}
			engine.SimulateTimeStep(Jan2);
			Assert.Equal(4, u1.GetCurrentResult("Supply"));

			int demand = u1.FindInputIndex("Demand", "Demand");
			Assert.Equal(demand, u1.FindInputIndex("Demand", null));
			Assert.Equal(-1, u1.FindInputIndex("Demand", "Flow"));
			Assert.True(u1.GetInputSpecs(demand, out string field, out string item, out string display, out int eumUnit, out string description));
			Assert.Equal(("Demand", "Demand", 1, "time series demand.csv:Demand"), (field, item, eumUnit, description));
			Assert.True(u1.GetInputSpecs(1, out field, out item, out display, out eumUnit, out description));
			Assert.Equal(("ReturnFraction", "", 5, "monthly table"), (field, item, eumUnit, description));
			Assert.False(u1.GetInputSpecs(2, out field, out item, out display, out eumUnit, out description));
			int release = r1.FindInputIndex("Release", "");
			Assert.True(r1.GetInputSpecs(release, out field, out item, out display, out eumUnit, out description));
			Assert.Equal("constant", description);

			Assert.Equal(4, u1.GetInputOriginalValue(demand, Jan2, null));
			// Jan 1 to Jan 4 takes in both records, 4 and 12, and averages them to 8.
			Assert.Equal(8, u1.GetInputOriginalValue(demand, Jan1, Jan3.AddDays(1)));
			// The int 11 picks the twelfth month of the ReturnFraction table, December's 0.4.
			Assert.Equal(0.4, u1.GetInputOriginalValue(1, 11, null));
			Assert.Equal(5, r1.GetInputOriginalValue(release, null, null));

			r1.SetInput(release, null, null, 2);
			// A time inside Jan 3 sets the record that covers it, so the Jan 3 demand becomes 6.
			engine.SetInputTimeSeriesValue("WaterUser 1", "demand.csv", "Demand", Jan3.AddHours(6), 6);
			engine.SimulateTimeStep(Jan3);
			Assert.Equal((6, 0), (u1.GetCurrentResult("Supply"), u1.GetCurrentResult("Deficit")));
			// N1 supplies 6 and passes 4. R1 has 4 + 11, releases 2, keeps 11 and spills 2, giving
			// 4.
			Assert.Equal(4, r1.GetCurrentResult("Flow"));
			Assert.Equal(12, u1.GetInputOriginalValue(demand, Jan3, null));
			// SetInput and SetInputTimeSeriesValue change the values used in simulation, not the
			// original values.
			Assert.Equal(5, r1.GetInputOriginalValue(release, null, null));
			u1.SetInput(1, 0, null, 0);
			engine.SimulateTimeStep(Jan3);
			// With January's return fraction at 0, N2 gets only R1's 4.
			Assert.Equal(4, engine.GetModelObject("N2").GetCurrentResult("Flow"));
			Assert.Throws<ArgumentException>(() => engine.SetInputTimeSeriesValue("U9", "demand.csv", "Demand", Jan3, 1));
			Assert.Throws<ArgumentException>(() => engine.SetInputTimeSeriesValue("U1", "other.csv", "Demand", Jan3, 1));
		}

		[Fact]
		public void HotstartRestoresTimeAndStorage()
		{
			using Engine engine = Load(out string folder);
			engine.SimulateTimeStep(engine.SimulationStart);
			engine.AdvanceTimeStep(true);
			// Writing to file happens at once, named after the current time, Jan 2.
			engine.RememberForHotstart(true);
			Assert.True(File.Exists(Path.Combine(folder, "Hotstart", "20000102000000.txt")));
			engine.SimulateTimeStep(Jan2);
			engine.AdvanceTimeStep(true);
			// A hotstart kept in memory reaches disk only when FinishSimulation runs.
			engine.RememberForHotstart(false);
			Assert.False(File.Exists(Path.Combine(folder, "Hotstart", "20000103000000.txt")));
			engine.FinishSimulation(false);
			Assert.True(File.Exists(Path.Combine(folder, "Hotstart", "20000103000000.txt")));
			engine.Simulate();
			double storage = engine.GetModelObject("R1").GetCurrentResult("Storage");

			engine.Initialize(folder, "basin.txt");
			// Without exact, the latest hotstart at or before Jan 3 12:00 is chosen, which is the
			// Jan 3 one.
			Assert.Equal(Jan3, engine.RestoreFromHotstartFile(Jan3.AddHours(12), "Hotstart", false));
			engine.SimulateTimeStep(Jan3);
			// The Jan 3 hotstart holds the storage after two steps, so stepping Jan 3 from it
			// repeats the full run's final storage.
			Assert.Equal(storage, engine.GetModelObject("R1").GetCurrentResult("Storage"));
			Assert.Equal(Jan2, engine.RestoreFromHotstartFile(Jan2, "Hotstart", true));
			// With exact, only a file for that very time will do, and none exists for Jan 2 12:00.
			Assert.Throws<FileNotFoundException>(() => engine.RestoreFromHotstartFile(Jan2.AddHours(12), "Hotstart", true));
		}

		[Fact]
		public void WarningsAndStatusAreShownUnlessSilent()
		{
			using Engine engine = Load(out string folder);
			Assert.Empty(engine.GetWarnings());
			engine.Simulate();
			// The shortage is warned once, at its first step, Jan 3, even though the test checks
			// only after the full run.
			Assert.Equal("Water user 'U1' short of water from 2000-01-03 00:00:00", Assert.Single(engine.GetWarnings()).Message);
			int count = 0;
			Assert.Equal("Water user 'U1' short of water from 2000-01-03 00:00:00" + Environment.NewLine, Output(() => count = engine.ShowAnyWarnings()));
			Assert.Equal(1, count);
			engine.Silent = true;
			Assert.Equal("", Output(() => count = engine.ShowStatus() + engine.ShowAnyWarnings()));
			// Silent suppresses printing but not the counts: 3 from ShowStatus plus 1 warning.
			Assert.Equal(4, count);
		}
	}
}
