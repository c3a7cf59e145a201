using System;
using System.Collections.Generic;
using System.Drawing;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Branding and licence limits for partner editions. Implementations return fixed values, and
    /// callers fall back as noted, for example StartupScreen when StartupScreenProgress is null.
    /// </summary>
    public interface IOEMManager
    {
        /// <summary>
        /// The name of the program (e.g. SolneDor IVS Client, XYZ Client, SolneDor client) that should be shown in titlebar, logon dialog, splash screen, etc.
        /// </summary>
        String ProgramName { get; }

        /// <summary>
        /// The program icon that should be shown in titlebar, logon dialog, splash screen, etc.
        /// </summary>
        System.Drawing.Icon ProgramIcon { get; }

        /// <summary>
        /// The background image that should be shown in grid layouts.
        /// </summary>
        System.Drawing.Image BackgroundImage { get; }

        /// <summary>
        /// The background image that should be shown when SolneDor IVS client is launched.
        /// </summary>
        System.Drawing.Image StartupScreen { get; }

        /// <summary>
        /// The background image that should be shown when SolneDor IVS client is launched with a progress bar.
        /// If null, StartupScreen image will be used.
        /// </summary>
        System.Drawing.Image StartupScreenProgress { get; }

        /// <summary>
        /// The maximum number of cameras the system is configured to be able to serve.
        /// </summary>
        int NumberOfAllowedVideoSources { get; }

        /// <summary>
        /// List of camera manufacturer to be integrated within the system.
        /// </summary>
        List<String> AllowedManufacturers { get; }


        /// <summary>
        /// flag whether this is a DALVITRO product
        /// </summary>
        bool IsDALVITROVersion { get; }
    }
}
