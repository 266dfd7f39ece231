using LANNOLOR.MikeBasin.Data;

namespace LANNOLOR.MikeBasin.Engine
{
	/// <summary>
	/// A warning read from the engine's warnings block.
	/// </summary>
	internal class ProblemReport : IProblemReport
	{
		public ProblemReport(string message)
		{
			this.Message = message;
		}

		public string Message { get; }
	}
}
