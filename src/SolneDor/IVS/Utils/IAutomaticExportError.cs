using System;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// One automatic (scheduled) export that a media database could not finish: the camera, the
    /// day it backs up, where it should have gone and why it failed.
    /// </summary>
    public interface IAutomaticExportError
    {
        Guid InstallationID { get; }
        long MdbID { get; }
        DateTime BackupDay { get; }
        string EntityName { get; }
        Error Error { get; }
        string ExportPath { get; }
        DateTime Start { get; }
    }
}
