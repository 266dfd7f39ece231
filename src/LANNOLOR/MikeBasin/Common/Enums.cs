namespace LANNOLOR.MikeBasin.Common
{
	/// <summary>
	/// The kinds of model object; GetBasicInfo hands the type out as its int value.
	/// </summary>
	public enum ObjectTypes
	{
		Catchment,
		Node,
		Link,
		WaterUser,
		Reservoir,
		Rule
	}

	/// <summary>
	/// NoRule is the rule type of every object that is not a rule.
	/// </summary>
	public enum RuleTypes
	{
		NoRule,
		Supply,
		Return
	}

	public enum OptimizationModes
	{
		NotOptimizing,
		Optimizing
	}

	public enum WqSimulationModes
	{
		NoWaterQuality,
		WaterQuality
	}
}
