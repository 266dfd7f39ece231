/*
 * Exposes one simulation object to COM clients. It gives the object's identity, and its result
 * items by name or zero-based index, read as current, averaged, daily or monthly values. It also
 * covers its input quantities, which can be read or overridden, and variables that can be
 * overwritten for the coming time step. The Find methods turn names into the zero-based indices
 * that the spec, value and set methods take.
 */
namespace LANNOLOR.MikeBasin.Engine
{
  using System;
  using System.Runtime.InteropServices;
  using LANNOLOR.MikeBasin.Common;

	/// <summary>
	/// The attribute still applies to the interface despite the blank line that follows it, and the
	/// fixed GUID ties existing COM clients to this contract.
	/// </summary>
	[ComVisible(true), GuidAttribute("99C13942-8BFC-4492-8AEA-7DCB54480BE8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]

  public interface IModelObject
  {
    #region Public Retrieval Function

    void GetBasicInfo(out int ObjectTypeAsInt,
                      out int ObjectID,
                      out string UserDefName);

    void GetExtendedInfo(out ObjectTypes ObjectType,
                         out string UserDefName,
                         out string UserDefCategory,
                         out int ObjectID,
                         out int FeatureID,
                         out RuleTypes RuleType);

    /// <summary>
    /// The index found here is what GetResultSpecs and the result getters accept.
    /// </summary>
    int FindResultIndex(string Name); //zero-based; returns -1 if the search name does not exist

    bool GetResultSpecs(int iItemIndexZeroBased,
                        out string ItemName,
                        out int EumDataType,
                        out int EumUnit);

    //zero-based getter; overloaded for the name or zero-based index. Note "NameOrIndex" is Object type
    double GetCurrentResult(object NameOrZeroBasedIndex);

    /// <summary>
    /// Uses the same name-or-index argument as GetCurrentResult, over the time span given.
    /// </summary>
    double GetAverageResult(object NameOrZeroBasedIndex, System.DateTime StartTime, System.DateTime EndTime);
    double GetDayResult(object NameOrZeroBasedIndex, System.DateTime StartTime);
    double GetMonthResult(object NameOrZeroBasedIndex, System.DateTime StartTime);

    int FindInputIndex(string DatabaseFieldName, 
                       string TSGroupItemName); // zero-based; returns -1 if the search name does not exist

    bool GetInputSpecs(int iQuantityZeroBased, 
                       out string AttributeTableFieldName, 
                       out string TsOrXyItemName,
                       out string DisplayName,
                       out int EumUnit,
                       out string QuantityDescription);

    /// <summary>
    /// Object-typed arguments let one COM signature take either a time-series start time or a table
    /// row, as the parameter name says.
    /// </summary>
    double GetInputOriginalValue(int iQuantityZeroBased,
                                 object TimeSeriesStartTimeOrTableRow, 
                                 object TimeSeriesEndTime);

    /// <summary>
    /// Uses the same quantity index and time-or-row arguments as GetInputOriginalValue, with the
    /// value in user units.
    /// </summary>
    void SetInput(int iQuantityZeroBased,
                        object TimeSeriesStartTimeOrTableRow, 
                        object TimeSeriesEndTime,
                        double valueInUserUnits);

    /// <summary>
    /// Unlike GetResultSpecs, the data type and unit come back as ValueType, so callers receive
    /// boxed values and must unbox them.
    /// </summary>
    bool GetOverwritableVariableSpecs(int iVariableZeroBased,
                                      out string VariableName,
                                      out ValueType VariableEumDataType,
                                      out ValueType VariableEumUnit);
		
    void OverwriteVariableInComingTimeStep(int iVariableZeroBased,
                                           double newValueInUserUnits);


    #endregion Public Callable Functions -

  } //Interface IModelObject

}
