/*
 * Serializable container for a Triple DES key and IV, typed through an empty base class.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public class CryptoInfo
    {
        public CryptoInfo()
        {
        }        
    }

    [Serializable]
	public class TripleDesInfo : CryptoInfo
	{
        public byte[] Key;
        public byte[] IV;
    }
}
