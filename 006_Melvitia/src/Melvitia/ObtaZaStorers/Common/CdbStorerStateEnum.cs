namespace Melvitia.ObtaZaStorers.Common
{
    /// <summary>
    /// State of Storer instance
    /// </summary>
    public enum CdbStorerStateEnum
    {
        /// <summary>
        /// No source file has yet been loaded, thus no operation can be processed
        /// </summary>
        NoData,

        /// <summary>
        /// Source file has been loaded, and preprocessing of headers can now proceed
        /// </summary>
        InicDone,

        /// <summary>
        /// Storer is currently working and data storing is in progess
        /// </summary>
        InProgress,

        /// <summary>
        /// Storing operation has completed successfully
        /// </summary>
        Done,

        /// <summary>
        /// Last completed storing operation has finished with error
        /// </summary>
        Error,
    }
}
