namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Defines the types of the searches.
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// Search for one hour.
        /// </summary>
        Hour,
        /// <summary>
        /// Search for one day.
        /// </summary>
        Day,
        /// <summary>
        /// Search for one month.
        /// </summary>
        Month,
        /// <summary>
        /// Search for one year.
        /// </summary>
        Year
    }
}
