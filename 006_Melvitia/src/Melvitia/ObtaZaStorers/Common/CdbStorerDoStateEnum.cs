namespace Melvitia.ObtaZaStorers.Common
{
    /// <summary>
    /// Routine, that corresponds to current DataStorer state and that will be called by DoProcess method
    /// </summary>
    public enum CdbStorerDoStateEnum
    {
        DoSource,
        PreDevs,
        DoDevs,
        PreChans,
        DoChans,
        PreSamples,
        DoSamples,
    }
}
