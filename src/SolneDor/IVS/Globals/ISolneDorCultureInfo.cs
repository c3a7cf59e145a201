/*
 * Describes one language choice: its specific and neutral CultureInfo, a short abbreviation, and
 * flags for availability and current selection.
 */
using System;
using System.Globalization;

namespace SolneDor.IVS.Globals
{
    public interface ISolneDorCultureInfo
    {
        CultureInfo Culture { get; }
        CultureInfo NeutralCulture { get; }
        String      Abbreviation { get; }
        bool        IsAvailable {get;}
        bool        IsCurrent {get;}
    }
}
