// Stand-in for the native engine's model objects and their inputs (the native engine is not in the
// repository): one object of the plain-text model file, its inputs, its state and its results.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.MikeBasin.Common;

namespace LANNOLOR.MikeBasin.MBMHydroAdapter
{
	internal class MbObject
	{
		public const double Missing = -1E-30;
		public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Per ObjectTypes value: the inputs, the results and the input that can be overwritten (-1: none).
		/// </summary>
		public static readonly string[][] InputNames = { new[] { "Runoff" }, new string[0], new string[0], new[] { "Demand", "ReturnFraction" }, new[] { "Capacity", "InitialStorage", "Release" }, new string[0] };
		public static readonly string[][] ResultNames = { new[] { "Flow" }, new[] { "Flow" }, new[] { "Flow" }, new[] { "Supply", "Deficit" }, new[] { "Flow", "Storage" }, new[] { "Flow" } };
		public static readonly int[] OverwritableInput = { 0, -1, -1, 0, 2, -1 };

		public ObjectTypes Type;
		public int ID, FeatureID, Line;
		public string Name = "", Category = "", DownName, FromName, ToName;
		public RuleTypes Rule;
		public bool Template, Short;
		public MbObject Down, From, To;
		public List<MbObject> SupplyRules = new List<MbObject>();
		public MbInput[] Inputs;
		public double Overwrite = double.NaN, Storage, Inflow, Got;
		public double[] Current;
		public List<double[]> Saved = new List<double[]>();

		/// <summary>
		/// Reads the fields of one model file line; with no fields the object is a template at its defaults.
		/// </summary>
		public MbObject(ObjectTypes type, string[] fields, string folder)
		{
			this.Type = type;
			string[] inputs = InputNames[(int)type];
			this.Inputs = Array.ConvertAll(inputs, name => new MbInput(name, "0", folder));
			this.Current = ResultNames[(int)type].Select(name => Missing).ToArray();
			if (fields == null)
			{
				this.Template = true;
				return;
			}
			this.ID = int.Parse(fields[1], Inv);
			this.FeatureID = int.Parse(fields[2], Inv);
			this.Name = fields[3];
			this.Category = fields[4];
			foreach (string field in fields.Skip(5))
			{
				string[] pair = field.Split('=', 2);
				string key = pair[0].Trim(), value = pair.Length > 1 ? pair[1].Trim() : "";
				int input = Array.IndexOf(inputs, key);
				if (input >= 0)
				{
					this.Inputs[input] = new MbInput(key, value, folder);
				}
				else if (key == "Down" && type != ObjectTypes.Rule && type != ObjectTypes.WaterUser)
				{
					this.DownName = value;
				}
				else if (key == "Rule" && type == ObjectTypes.Rule)
				{
					this.Rule = Enum.Parse<RuleTypes>(value);
				}
				else if (key == "From" && type == ObjectTypes.Rule)
				{
					this.FromName = value;
				}
				else if (key == "To" && type == ObjectTypes.Rule)
				{
					this.ToName = value;
				}
				else
				{
					throw new InvalidDataException("unknown key '" + key + "' for " + type);
				}
			}
		}

		public string IDName => this.Type + " " + this.ID;

		public int OverwritableCount => OverwritableInput[(int)this.Type] < 0 ? 0 : 1;

		/// <summary>
		/// The input in effect at a time, or the overwrite of the coming step.
		/// </summary>
		public double Input(int index, DateTime time)
		{
			if (index == OverwritableInput[(int)this.Type] && !double.IsNaN(this.Overwrite))
			{
				return this.Overwrite;
			}
			return this.Inputs[index].At(time);
		}

		public void Reset(DateTime start)
		{
			this.Storage = this.Type == ObjectTypes.Reservoir ? this.Input(1, start) : 0;
			this.Overwrite = double.NaN;
			this.Short = false;
			Array.Fill(this.Current, Missing);
			this.Saved.Clear();
		}

		public int FindInputIndex(string field, string item)
		{
			return Array.FindIndex(this.Inputs, input => input.Name == field && (string.IsNullOrEmpty(item) || item == input.Item));
		}
	}

	/// <summary>
	/// A constant (one value), a monthly table (12 values) or a time series (a value per record).
	/// Values is what the simulation uses, Original the values as loaded.
	/// </summary>
	internal class MbInput
	{
		public string Name, File, FullPath, Item = "";
		public DateTime[] Times;
		public double[] Original, Values;

		public MbInput(string name, string value, string folder)
		{
			this.Name = name;
			int colon = value.LastIndexOf(':');
			if (colon >= 0)
			{
				this.File = value.Substring(0, colon);
				this.Item = value.Substring(colon + 1);
				this.FullPath = Path.GetFullPath(this.File, folder);
				string[][] rows = System.IO.File.ReadAllLines(this.FullPath).Where(line => line.Trim().Length > 0).Select(line => line.Split(',')).ToArray();
				int column = Array.IndexOf(rows[0], this.Item);
				if (column < 1)
				{
					throw new InvalidDataException("no item '" + this.Item + "' in " + this.File);
				}
				this.Times = rows.Skip(1).Select(row => MbEngine.Time(row[0])).ToArray();
				this.Original = rows.Skip(1).Select(row => MbEngine.Number(row[column])).ToArray();
			}
			else
			{
				this.Original = Array.ConvertAll(value.Split(','), MbEngine.Number);
				if (this.Original.Length != 1 && this.Original.Length != 12)
				{
					throw new InvalidDataException("a monthly table takes 12 numbers");
				}
			}
			this.Values = (double[])this.Original.Clone();
		}

		public string Description => this.Times != null ? "time series " + this.File + ":" + this.Item : this.Values.Length == 12 ? "monthly table" : "constant";

		public double At(DateTime time)
		{
			return this.Values[this.Address(time, null)[0]];
		}

		/// <summary>
		/// The values that a time series start (and end: its records in [start, end)), a table row
		/// or a constant name.
		/// </summary>
		public int[] Address(object first, object end)
		{
			if (this.Times == null)
			{
				return new[] { this.Values.Length == 1 ? 0 : first is DateTime time ? time.Month - 1 : (int)first };
			}
			DateTime start = (DateTime)first;
			if (end is DateTime stop)
			{
				return Enumerable.Range(0, this.Times.Length).Where(i => this.Times[i] >= start && this.Times[i] < stop).ToArray();
			}
			return new[] { Math.Max(Array.FindLastIndex(this.Times, time => time <= start), 0) };
		}
	}
}
