namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Archive service description, this interface must be implemented as singleton!
    /// </summary>
    public interface IArchivePanelEx
    {
        #region Methodes

        /// <summary>
        /// Register an IArchiveGridObjectEx as being able to receive timeline and control commands
        /// </summary>
        /// <param name="gridObject">IArchiveGridObjectEx instance</param>
        void Register(IArchiveGridObjectEx gridObject);

        /// <summary>
        /// Sets a IArchiveGridObjectEx as selected
        /// </summary>
        /// <param name="gridObject">IArchiveGridObjectEx instance</param>
        void RegisterSelected(IArchiveGridObjectEx gridObject);

        /// <summary>
        /// Deregister an IArchiveGridObjectEx, removes it from the range update
        /// </summary>
        /// <param name="gridObject">IArchiveGridObjectEx instance</param>
        void Deregister(IArchiveGridObjectEx gridObject);

        /// <summary>
        /// Sets an IArchiveGridObjectEx as deselected
        /// </summary>
        /// <param name="gridObject">IArchiveGridObjectEx instance</param>
        void DeregisterSelected(IArchiveGridObjectEx gridObject);

        /// <summary>
        /// Notify the archive panel of a changed IArchiveGridObjectEx position in the grid
        /// </summary>
        /// <param name="gridObject">IArchiveGridObjectEx instance</param>
        void PositionChanged(IArchiveGridObjectEx gridObject);
        
        #endregion

        #region Properties
        /// <summary>
        /// Get the selected camera
        /// </summary>
        IArchiveGridObjectEx Selected { get; }

        /// <summary>
        /// Gets the current archive time. This value is used if a grid item is synchronized to the timeline
        /// </summary>
        long CurrentArchiveTime { get; }

        #endregion

        #region Events
        #region Notification
        /// <summary>
        /// Notifies the archive panel about an update of the time ranges
        /// </summary>
        void UpdateTimeRange();
        #endregion Notification
        #endregion

        /// <summary>
        /// Shows a modal AVI export dialog
        /// </summary>
        /// <param name="gridObject">the IArchiveGridObjectEx for which the avi export should happen</param>
        /// <param name="width">overrides width</param>
        /// <param name="height">overrides height</param>
        /// <param name="showTrackingData"></param>
        /// <param name="showTrackingRules"></param>
        /// <param name="showTrackingClassification"></param>
        /// <param name="MyDewarpingOptions"></param>
        void ShowAviDialog(IArchiveGridObjectEx gridObject, int width, int height, 
            bool showTrackingData, bool showTrackingRules, bool showTrackingClassification,
            VsDewarping MyDewarpingOptions);

        /// <summary>
        /// Collects the result of the finished avi export
        /// </summary>
        /// <param name="result">result of the export</param>
        void FinishedAviExport(Error result);

        /// <summary>
        /// Shows a modal DXF export dialog
        /// </summary>
        /// <param name="localExport">flag indicating local or remote export</param>
        /// <param name="gridObject">the IArchiveGridObjectEx for which the export should happen</param>
        /// <param name="mmdbID">mmdb id of the selected recording</param>
        void ShowImageExportDialog(bool localExport, IArchiveGridObjectEx gridObject, long mmdbID);
        
        /// <summary>
        /// Shows a modal RecordingExtendDlg dialog
        /// </summary>
        /// <param name="gridObject">the IArchiveGridObjectEx for which the override protection dialog should happen</param>
        /// <param name="mmdbID">mmdb id of the selected recording</param>
        void ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx gridObject, long mmdbID);
    }
}
