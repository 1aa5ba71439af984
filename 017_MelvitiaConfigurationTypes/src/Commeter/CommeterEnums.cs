namespace Melvitia.Configuration.Types.Commeter
{
    /// <summary>
    /// What a Commeter channel's input is. The repository names only the pressure-or-temperature input;
    /// common stands for every other input.
    /// </summary>
    public enum InputTypeEnum
    {
        common,
        pressureOrTemperature,
    }

    /// <summary>
    /// Commeter recording: common records at the record interval, manual on the user's demand.
    /// </summary>
    public enum RecordTypeCommeterEnum
    {
        common,
        manual,
    }

    /// <summary>
    /// Probe type of the Commeter temperature inputs. The repository names no members; these are the two
    /// resistance probes the RSLogger inputs know.
    /// </summary>
    public enum CommeterTemperatureProbeTypeEnum
    {
        pt1000,
        ni1000,
    }
}
