using System.Collections.Generic;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// What a TimeControl asks of the panel it belongs to: the recorded ranges of a camera and the
    /// time the user picked on the bar. Implemented by 005's ArchivePanel and ImageExportDialog and
    /// by 014's PseudoArchivePanel2 (the ISearch form's panel).
    /// </summary>
    public interface IArchivePanel2
    {
        IArchiveCamera SelectedCamera { get; }

        /// <summary>The user picked this time on the time bar.</summary>
        void SetTimeFromTimeCtrl(long time);

        IList<Range> GetAlarmRanges(long id);

        IList<Range> GetNormalRanges(long id);
    }
}
