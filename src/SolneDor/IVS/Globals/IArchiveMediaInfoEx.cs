using System;
using System.Collections.Generic;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// IArchiveMediaInfoEx contains the available archive data for playback and methods to examine this data.
    /// </summary>
    public interface IArchiveMediaInfoEx
    {
        /// <summary>
        /// Guid of the installation
        /// </summary>
        Guid InstallationID { get; }
        /// <summary>
        /// Camera id in the media database
        /// </summary>
        long EntityID { get; }
        /// <summary>
        /// name of the entity
        /// </summary>
        String EntityName { get; }
        /// <summary>
        /// Get all available scenarios in which recordings have been created
        /// </summary>
        /// <returns>all available scenarios</returns>
        List<long> GetAvailableScenarios();

        /// <summary>
        /// Get all alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetAlarmRanges();

        /// <summary>
        /// Get all restricted alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetAlarmRanges(IEnumerable<IArchiveRestriction> restrictions);

        /// <summary>
        /// Get all non alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetNormalRanges();

        /// <summary>
        /// Get all restricted non alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetNormalRanges(IEnumerable<IArchiveRestriction> restrictions);

        /// <summary>
        /// Get all cumulated alarm and non-alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetCumulatedRanges();

        /// <summary>
        /// Get all restricted cumulated alarm and non-alarm ranges within all times for this camera
        /// </summary>
        /// <returns></returns>
        List<Range> GetCumulatedRanges(IEnumerable<IArchiveRestriction> restrictions);

        /// <summary>
        /// Get user comments for this camera
        /// </summary>
        List<UserCommentArgs> Comments { get; }
        
        /// <summary>
        /// Raised when archive data has been updated
        /// </summary>
        event Action<IArchiveMediaInfoEx> RangesUpdated;
        /// <summary>
        /// Increases the timerange update lock. 
        /// </summary>
        void BeginUpdateRanges();

        /// <summary>
        /// Updates the time ranges and notifies interested parties like timeline or grid item
        /// </summary>
        /// <returns>an error containing information about the outcome</returns>
        Error UpdateRanges();
        /// <summary>
        /// Retrieves a range for an alarm recording
        /// </summary>
        /// <param name="time">time for which the range should be retrieved</param>
        /// <param name="range">containing the recording in case return value is E_OK</param>
        /// <returns>an error containing information about the outcome</returns>
        Error GetAlarmRecording(DateTime time, out Range range);

        /// <summary>
        /// Sets a write protection.
        /// </summary>
        /// <param name="startTimestamp">Timestamp where to begin with the write protection, might be adjusted depending on the output</param>
        /// <param name="stopTimestamp">Timestamp where to stop with the write protection, might be adjusted depending on the output</param>
        /// <returns>an error containing information about the outcome</returns>
        Error SetWriteProtection(ref long startTimestamp, ref long stopTimestamp);
        /// <summary>
        /// Removes a write protection.
        /// </summary>
        /// <param name="startTimestamp">Timestamp from which to remove the write protection</param>
        /// <param name="stopTimestamp">Timestamp to which to remove the write protection</param>
        /// <returns>an error containing information about the outcome</returns>
        Error RemoveWriteProtection(long startTimestamp, long stopTimestamp);

        /// <summary>
        /// Gets all write protected ranges for a time interval. The resulting protected ranges are new ranges
        /// containing timestamps based on the actually protected ranges and the intersection with the given time interval
        /// </summary>
        /// <param name="startTimestamp">Timestamp where to start listing</param>
        /// <param name="stopTimestamp">Timestamp where to stop listing</param>
        /// <param name="protectedRanges">list of protected ranges</param>
        /// <returns>an error containing information about the outcome</returns>
        Error ListWriteProtections(long startTimestamp, long stopTimestamp, out List<Range> protectedRanges);
    }
}
