/*
 * Holds one camera resolution together with the streaming modes it cannot be used with. Code in
 * the same assembly fills it through internal members, and other code reads it through public
 * getters. Equals compares it with a CameraResolutionDefinition by resolution and by the set of
 * unsupported modes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Object for the central definition of CameraResolution
    /// by the SolneDor.Tools.ExportDefinitionsExcel
    /// </summary>
    public class CameraResolutionDefinition2
    {
        #region internal
        internal List<string> _unsupportedStreamingModes;
        #endregion

        public CameraResolutionDefinition2( )
        {
            _unsupportedStreamingModes = new List<string>( );
        }

        public bool IsDefault { get; internal set; }

        public CameraResolution CameraResolution { get; internal set; }

        public IEnumerable<string> UnsupportedStreamingModes
        {
            get
            {
                // Wraps the live list in a new read-only view on each call, so callers see later
                // additions but cannot change the list.
                return new ReadOnlyCollection<string>( _unsupportedStreamingModes );
            }
        }

        public bool Equals(CameraResolutionDefinition crd)
        { 
 	        // A resolution mismatch ends the comparison first; crd must not be null.
 	        if(!CameraResolution.Equals(crd.CameraResolution))
            {
                return false;
            }

            if(_unsupportedStreamingModes.Count != crd.UnsupportedStreamingModes.Count)
            {
                return false;
            }
            else
            {
                // With equal counts, each of this object's modes must appear among crd's, so order
                // is ignored: {A, B} equals {B, A}.
                foreach( string streamingMode in _unsupportedStreamingModes)
                {
                    if(!crd.UnsupportedStreamingModes.Contains(streamingMode))
                    {
                        return false;
                    }
                }
            }

            //objects are equal
            return true;
        }
    }
}
