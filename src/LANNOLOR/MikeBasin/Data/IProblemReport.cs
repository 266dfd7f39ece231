namespace LANNOLOR.MikeBasin.Data
{
	/// <summary>
	/// One warning raised by the engine.
	/// </summary>
	public interface IProblemReport
	{
		string Message { get; }
	}
}
