/*
 * Defines the COM-visible contract through which a client drives a river-basin simulation engine.
 * Its members fall into groups: setup from a working directory and an MS Access file, simulation
 * options and timing, and runs either as a whole or step by step. Further groups cover
 * optimization, hotstart save and restore, and retrieval of model objects, status and warnings.
 */
namespace LANNOLOR.MikeBasin.Engine
{
  using System;
  using System.Runtime.InteropServices;
  using LANNOLOR.MikeBasin.Data;
  using LANNOLOR.MikeBasin.Common;

  /// <summary>
  /// The fixed GUID and the dual interface type let COM clients bind either early or late, so
  /// changing the GUID breaks clients registered against the old one.
  /// </summary>
  [ComVisible(true), GuidAttribute("4B1678A7-649A-48d9-9D87-F3A6287D7197"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public unsafe interface IEngine
  {
    //Engine also offers properties that usually are only necessary for troubleshooting/debugging

    #region Properties
    bool Initialized { get; }
    string WorkingDirectory { get; set; }
    /// <summary>
    /// Write-only, so COM clients can switch output on or off but cannot read the current setting
    /// back.
    /// </summary>
    bool WriteOutput { set; }

    int NumberOfNetworkElements { get; } //Nodes and links any kind (Catchments do not count)
    int NumberOfObjects { get; } //everything but result presentation tables
    System.DateTime SimulationStart { get; set; }
    System.DateTime SimulationEnd { get; set; }
    System.DateTime TimeOfForecast { get; }
    /// <summary>
    /// The timing setters take the step length in seconds.
    /// </summary>
    double TimeStep { get; }
    int StochasticPeriod { get; }

    int NumberOfTimeSteps { get; }

    bool Silent { get; set; }

    OptimizationModes OptimizationMode { get; set; }

    string SimulationDescription { get; set; }
    #endregion Properties

    #region Public Retrieval Functions

    /// <summary>
    /// Typed as object so that one COM method can accept a user-defined name, an ID name or a
    /// zero-based integer index.
    /// </summary>
    ModelObject GetModelObject(object UserDefNameOrIDNameOrZeroBasedIndex);
    ModelObject GetTemplateModelObject(NativeHandle* objType);
    ModelObject GetIthRuleForNode(ModelObject NodeObject, int iRelativeZeroBased, bool bWhereNodeIsUpstream, bool bWhereNodeIsDownstream);

    int ShowStatus();

    int ShowAnyWarnings();

    #endregion Public Retrieval functions

    #region Public Calling Functions

    void Initialize(string WorkingDirectory, string MSAccessFileName);

    void SetSimulationOptions(WqSimulationModes wqMode, bool bGroundwater);

    void SetOutputUnitsUS(bool bUS);

    void SetBasicSimulationTiming(System.DateTime SimStart, System.DateTime SimEnd, double TimeStepInSeconds);

    /// <summary>
    /// Extends SetBasicSimulationTiming with a time of forecast and a stochastic period in years.
    /// </summary>
    void SetSimulationTiming(System.DateTime SimStart, System.DateTime TimeOfForecast, System.DateTime SimEnd, double TimeStepInSeconds, int StochasticPeriodInYears);

    System.DateTime RestoreFromHotstartFile(System.DateTime DesiredTime, string HotStartSubDirectory, bool bExactTime);

    void Simulate();

    bool RunAll(string Directory,                  // no surrounding "\"
      string MSAccessFileName,                     // name only, no directory
      bool Silent,
      bool RegressionTest);
    
    bool Optimize(OptimizationModes OptimMode); // automatically sets the mode (&public state value) to "optimizing"

    void RememberForHotstart(bool bToFile);

    void SimulateTimeStep(System.DateTime StepStart);

    /// <summary>
    /// Results come back through caller-supplied pointers, so the caller must pass the addresses of
    /// a DateTime and a double.
    /// </summary>
    void GetCurrTimeStepInfo(System.DateTime* CurrTimeStep, double* CurrTimeStepLength);

    System.DateTime AdvanceTimeStep(bool bSaveResults);

    void FinishSimulation(bool bForceWrite);

    void SetInputTimeSeriesValue(string ObjectUserDefNameOrIDName,
                                 string TSAbsOrRelativeFileName, 
                                 string TSItemName,
                                 System.DateTime When, 
                                 double valueInUserUnits);

    IProblemReport[] GetWarnings();

    #endregion Public Calling functions

  } //Interface IEngine

}
