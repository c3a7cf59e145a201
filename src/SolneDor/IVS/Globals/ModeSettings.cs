using System;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Dialog bounds and column widths of a four panel archive mode (CIT, ATM), stored in the
    /// configuration.
    /// </summary>
    [Serializable]
    public class FourPanelArchiveModeSettings
    {
        public Rectangle QueryDialogBounds = Rectangle.Empty;
        public int[] DetailsColumnWidth1 = new int[] { };
        public int[] DetailsColumnWidth2 = new int[] { };
        public int[] SummaryColumnWidth = new int[] { };
    }

    [Serializable]
    public class POSModeSettings : FourPanelArchiveModeSettings
    {
    }

    [Serializable]
    public class LPRModeSettings : FourPanelArchiveModeSettings
    {
    }

    [Serializable]
    public class FullScreenSettings
    {
    }

    [Serializable]
    public class FtpDialogSettings
    {
    }

    [Serializable]
    public class ICPADialogSettings
    {
    }

    [Serializable]
    public class HttpRemoteControlSettings
    {
    }
}
