// Stand-in for the native river basin engine, which is not in the repository: it reads the
// plain-text model file, runs the water balance, and keeps settings, results, warnings and
// hotstarts. The wrapper reaches it only through NativeModule.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.MikeBasin.Common;

namespace LANNOLOR.MikeBasin.MBMHydroAdapter
{
	internal class MbEngine
	{
		public const double UsFactor = 35.3146667;
		public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
		private static readonly CultureInfo Inv = MbObject.Inv;

		public string WorkingDirectory, FileName, Folder, Description = "";
		public bool Initialized, Silent, WriteOutput = true, Groundwater, US, OpenMi;
		public DateTime Start, End, Forecast, CurrentTime;
		public double TimeStep = 86400;
		public int StochasticPeriod;
		public OptimizationModes OptimizationMode;
		public WqSimulationModes WqMode;
		public readonly List<string> Warnings = new List<string>();
		public List<MbObject> Objects = new List<MbObject>(), Order = new List<MbObject>();
		public List<DateTime> Saved = new List<DateTime>();
		public List<string[]> Hotstarts = new List<string[]>();

		public static double Number(string text) => double.Parse(text, NumberStyles.Float, Inv);

		public static DateTime Time(string text) => DateTime.ParseExact(text.Trim(), new[] { "yyyy-MM-dd", TimeFormat }, Inv, DateTimeStyles.None);

		public IEnumerable<MbObject> Network => this.Objects.Where(o => !o.Template);

		public int NumberOfTimeSteps => (int)Math.Ceiling((this.End - this.Start).TotalSeconds / this.TimeStep);

		public MbObject Find(string name) => this.Network.FirstOrDefault(o => o.Name == name || o.IDName == name);

		/// <summary>
		/// Reads the model file; an error names the file and line, with the exception that caused it.
		/// </summary>
		public void Load(string directory, string fileName)
		{
			this.Warnings.Clear();
			string path = Path.GetFullPath(Path.Combine(directory, fileName));
			List<MbObject> objects = new List<MbObject>();
			int line = 0;
			this.Folder = Path.GetDirectoryName(path);
			try
			{
				foreach (string text in File.ReadAllLines(path))
				{
					line++;
					string[] fields = text.Trim().Split(';');
					if (fields[0].Length == 0 || fields[0][0] == '#')
					{
						continue;
					}
					if (fields[0] == "Simulation")
					{
						this.ReadSimulation(fields);
						continue;
					}
					int type = Array.IndexOf(Enum.GetNames<ObjectTypes>(), fields[0]);
					if (type < 0)
					{
						throw new InvalidDataException("unknown type '" + fields[0] + "'");
					}
					objects.Add(new MbObject((ObjectTypes)type, fields, this.Folder) { Line = line });
				}
				this.Objects = objects;
				MbObject Named(string name) => this.Find(name) ?? throw new InvalidDataException("unknown name '" + name + "'");
				foreach (MbObject o in objects)
				{
					line = o.Line;
					if (o.DownName != null)
					{
						o.Down = Named(o.DownName);
					}
					if (o.Type == ObjectTypes.Rule)
					{
						o.From = Named(o.FromName);
						o.To = Named(o.ToName);
						if (o.Rule == RuleTypes.Supply)
						{
							o.From.SupplyRules.Add(o);
						}
						else
						{
							o.From.Down = o;
							o.Down = o.To;
						}
					}
				}
				this.Order = new List<MbObject>();
				Dictionary<MbObject, bool> done = new Dictionary<MbObject, bool>();
				void Visit(MbObject o)
				{
					if (done.TryGetValue(o, out bool finished))
					{
						line = o.Line;
						if (!finished)
						{
							throw new InvalidDataException("a cycle passes through " + o.IDName);
						}
						return;
					}
					done[o] = false;
					foreach (MbObject next in o.SupplyRules.Concat(new[] { o.Down, o.Rule == RuleTypes.Supply ? o.To : null }))
					{
						if (next != null)
						{
							Visit(next);
						}
					}
					done[o] = true;
					this.Order.Insert(0, o);
				}
				objects.ForEach(Visit);
			}
			catch (Exception e)
			{
				this.Objects = new List<MbObject>();
				this.Order = new List<MbObject>();
				this.Initialized = false;
				throw new ModelLoadException(fileName + (line > 0 ? " line " + line : "") + ": " + e.Message, e);
			}
			this.WorkingDirectory = directory;
			this.FileName = fileName;
			this.Initialized = true;
			this.Reset();
		}

		private void ReadSimulation(string[] fields)
		{
			foreach (string field in fields.Skip(1))
			{
				string[] pair = field.Split('=', 2);
				string value = pair.Length > 1 ? pair[1].Trim() : "";
				switch (pair[0].Trim())
				{
					case "Start":
						this.Start = this.Forecast = Time(value);
						break;
					case "End":
						this.End = Time(value);
						break;
					case "TimeStep":
						this.TimeStep = Number(value);
						break;
					case "Description":
						this.Description = value;
						break;
					default:
						throw new InvalidDataException("unknown key '" + pair[0] + "' for Simulation");
				}
			}
		}

		/// <summary>
		/// The initial state: storages, results, warnings and the current time.
		/// </summary>
		public void Reset()
		{
			this.Warnings.Clear();
			this.Saved.Clear();
			this.CurrentTime = this.Start;
			this.Objects.ForEach(o => o.Reset(this.Start));
		}

		/// <summary>
		/// One step of the water balance from a time, objects upstream first.
		/// </summary>
		public void Step(DateTime time)
		{
			this.CurrentTime = time;
			double dt = this.TimeStep;
			this.Order.ForEach(o => o.Inflow = o.Got = 0);
			foreach (MbObject o in this.Order)
			{
				double water = o.Inflow;
				if (o.Type == ObjectTypes.Catchment)
				{
					water = o.Input(0, time);
				}
				else if (o.Type == ObjectTypes.Reservoir)
				{
					water += o.Storage / dt;
				}
				else if (o.Type == ObjectTypes.WaterUser)
				{
					double deficit = o.Input(0, time) - o.Got;
					o.Current = new[] { o.Got, deficit };
					if (deficit > 1E-9 && !o.Short)
					{
						o.Short = true;
						this.Warnings.Add("Water user '" + o.Name + "' short of water from " + time.ToString(TimeFormat, Inv));
					}
					water = o.Got * o.Input(1, time);
				}
				foreach (MbObject rule in o.SupplyRules)
				{
					double take = Math.Min(Math.Max(rule.To.Input(0, time) - rule.To.Got, 0), water);
					rule.Inflow = take;
					rule.To.Got += take;
					water -= take;
				}
				if (o.Type == ObjectTypes.Reservoir)
				{
					double release = Math.Min(o.Input(2, time), water);
					double storage = (water - release) * dt;
					o.Storage = Math.Min(storage, o.Input(0, time));
					water = release + (storage - o.Storage) / dt;
					o.Current = new[] { water, o.Storage };
				}
				else if (o.Type != ObjectTypes.WaterUser)
				{
					o.Current = new[] { water };
				}
				if (o.Down != null)
				{
					o.Down.Inflow += water;
				}
			}
			this.Objects.ForEach(o => o.Overwrite = double.NaN);
		}

		public DateTime Advance(bool save)
		{
			if (save)
			{
				this.Saved.Add(this.CurrentTime);
				this.Objects.ForEach(o => o.Saved.Add(o.Current));
			}
			return this.CurrentTime = this.CurrentTime.AddSeconds(this.TimeStep);
		}

		/// <summary>
		/// A result in the output units; the missing value stays as it is.
		/// </summary>
		public double Output(double value) => this.US && value != MbObject.Missing ? value * UsFactor : value;

		/// <summary>
		/// The saved steps weighted by their overlap with [start, end).
		/// </summary>
		public double Average(MbObject o, int index, DateTime start, DateTime end)
		{
			double sum = 0, weight = 0;
			for (int i = 0; i < this.Saved.Count; i++)
			{
				double overlap = Math.Min(end.Ticks, this.Saved[i].AddSeconds(this.TimeStep).Ticks) - Math.Max(start.Ticks, this.Saved[i].Ticks);
				if (overlap > 0 && o.Saved[i][index] != MbObject.Missing)
				{
					sum += overlap * o.Saved[i][index];
					weight += overlap;
				}
			}
			return weight > 0 ? this.Output(sum / weight) : MbObject.Missing;
		}

		public void Finish(bool forceWrite)
		{
			if (this.WriteOutput || forceWrite)
			{
				List<string> lines = new List<string> { "Time," + string.Join(",", this.Network.SelectMany(o => MbObject.ResultNames[(int)o.Type].Select(name => o.Name + ":" + name))) };
				for (int i = 0; i < this.Saved.Count; i++)
				{
					lines.Add(this.Saved[i].ToString(TimeFormat, Inv) + "," + string.Join(",", this.Network.SelectMany(o => o.Saved[i]).Select(value => this.Output(value).ToString("R", Inv))));
				}
				File.WriteAllLines(Path.Combine(this.WorkingDirectory, this.FileName + ".results.csv"), lines);
			}
			this.Hotstarts.ForEach(this.WriteHotstart);
			this.Hotstarts.Clear();
		}

		/// <summary>
		/// Keeps the current time and each reservoir's storage.
		/// </summary>
		public void Remember(bool toFile)
		{
			string[] hotstart = { this.CurrentTime.ToString("yyyyMMddHHmmss", Inv), string.Join("\n", this.Network.Where(o => o.Type == ObjectTypes.Reservoir).Select(o => o.IDName + ";" + o.Storage.ToString("R", Inv))) };
			if (toFile)
			{
				this.WriteHotstart(hotstart);
			}
			else
			{
				this.Hotstarts.Add(hotstart);
			}
		}

		private void WriteHotstart(string[] hotstart)
		{
			string folder = Path.Combine(this.WorkingDirectory, "Hotstart");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, hotstart[0] + ".txt"), hotstart[1]);
		}

		/// <summary>
		/// Restores from the file at the desired time or, unless exact, the latest before it.
		/// </summary>
		public DateTime Restore(DateTime desired, string subDirectory, bool exact)
		{
			string folder = Path.Combine(this.WorkingDirectory, subDirectory);
			string best = null;
			DateTime bestTime = DateTime.MinValue;
			foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt") : new string[0])
			{
				if (DateTime.TryParseExact(Path.GetFileNameWithoutExtension(file), "yyyyMMddHHmmss", Inv, DateTimeStyles.None, out DateTime time) && (exact ? time == desired : time <= desired) && time >= bestTime)
				{
					best = file;
					bestTime = time;
				}
			}
			if (best == null)
			{
				throw new FileNotFoundException("No hotstart file for " + desired.ToString(TimeFormat, Inv) + " in " + folder);
			}
			foreach (string text in File.ReadAllLines(best))
			{
				string[] fields = text.Split(';');
				this.Find(fields[0]).Storage = Number(fields[1]);
			}
			return this.CurrentTime = bestTime;
		}

		public string Status()
		{
			return this.Description + ": " + this.CurrentTime.ToString(TimeFormat, Inv) + ", step " + this.Saved.Count + " of " + this.NumberOfTimeSteps
				+ ", " + this.WqMode + (this.Groundwater ? ", groundwater" : ", no groundwater") + (this.US ? ", US units" : ", SI units") + (this.OpenMi ? ", OpenMI linkable" : "");
		}
	}
}
