using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace GenericSampleSourceFilterClasses
{
    /// <summary>
    /// Receives samples from the GenericSampleSourceFilter. It is the implementers responsibility to delete or release the passed in IMediaSample.
    /// </summary>
    [Guid("33B9EE57-1067-45fa-B12D-C37517F09FC0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGenericSampleCB
    {
        /// receives the samples arriving from the source filter
        [PreserveSig]
        int SampleCallback(IMediaSample sample);
    }
}
