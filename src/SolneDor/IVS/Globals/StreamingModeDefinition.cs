/*
 * Describes one streaming mode with its frame-rate limit, codec stream count and the transmission
 * types it supports. Code in the same assembly fills it through internal setters and the internal
 * list. Equals compares it field by field with a StreamingModesDefinition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Object for the central definition of streaming modes
    /// by the SolneDor.Tools.ExportDefinitionsExcel
    /// </summary>
    public class StreamingModeDefinition
    {
        #region internal 
        internal List<TransmissionType> _supportedTransmissionTypes;
        #endregion

        public StreamingModeDefinition( )
        {
            _supportedTransmissionTypes = new List<TransmissionType>( );
        }

        public bool Equals( StreamingModesDefinition smd )
        {
            // Ordinal, case-sensitive comparison in which two null modes count as equal; IsDefault
            // is not compared, and a null smd throws.
            if ( !string.Equals( StreamingMode, smd.StreamingMode ) )
            {
                return false;
            }

            if ( HideFPSField != smd.HideFPSField )
            {
                return false;
            }

            if ( MaxFpsOnMaxRes != smd.MaxFpsOnMaxRes )
            {
                return false;
            }

            if ( MaxNumberOfCodecStreams != smd.MaxNumberOfCodecStreams )
            {
                return false;
            }

            // The two loops check containment in both directions, so the types compare as sets:
            // order and repeated entries are ignored, e.g. [A, B] equals [B, A, A].
            foreach ( TransmissionType type in SupportedTransmissionTypes )
            {
                if ( !smd.SupportedTransmissionTypes.Contains( type ) )
                {
                    return false;
                }
            }

            foreach ( TransmissionType type in smd.SupportedTransmissionTypes )
            {
                if ( !_supportedTransmissionTypes.Contains( type ) )
                {
                    return false;
                }
            }

            // all properties are equal
            return true;
        }

        public bool IsDefault { get; internal set; }

        public bool HideFPSField { get; internal set; }

        public string StreamingMode { get; internal set; }

        public IEnumerable<TransmissionType> SupportedTransmissionTypes
        {
            get
            {
                // Returns a fresh read-only view over the live list on every call.
                return new ReadOnlyCollection<TransmissionType>( _supportedTransmissionTypes );
            }
        }

        public int MaxFpsOnMaxRes { get; internal set; }

        public int MaxNumberOfCodecStreams { get; internal set; }
    }
}
