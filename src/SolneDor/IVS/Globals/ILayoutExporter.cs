/*
 * Declares a layout exporter that exposes one settable Path string.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public interface ILayoutExporter
    {
        String Path { get; set; }
    }
}
