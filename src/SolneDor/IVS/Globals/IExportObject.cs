using System;
using System.Collections.Generic;
using System.Text;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Tabular export: one header per column and one string sequence per row. Code turns the given
    /// rows into text, so callers may pass filtered rows instead of Data.
    /// </summary>
    public interface IExportObject
    {
        /// <summary>
        /// Headers for this export type
        /// </summary>
        IEnumerable<String> ColumnNames { get; }
        /// <summary>
        ///relevant data to be exported
        /// </summary>
        IEnumerable<IEnumerable<string>> Data { get; }

        /// <summary>
        /// export data 
        /// </summary>
        /// <param name="data">specific export data</param>
        /// <returns>exported data</returns>
        StringBuilder Code(IEnumerable<IEnumerable<string>> data);
    }
}
