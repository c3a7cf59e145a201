using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    /// <summary>
    /// Return codes of the SRPC layer itself, before anything goes on the wire.
    /// </summary>
    public enum Retcode
    {
        OK = 0,
        /// <summary> The message cannot be sent in this form (e.g. NULL flag with children). </summary>
        EIllegalProtoMsg = 1
    }

    /// <summary>
    /// Outcome of one send/receive period: the error (Error.OK on success) and the answer object.
    /// </summary>
    public class SrpcResult
    {
        public Error err;
        public GObject gObj;

        public SrpcResult()
        {
            err = Error.OK;
            gObj = null;
        }

        /// <summary> An error result with the number carried in an SRPC error frame. </summary>
        public SrpcResult(int errNumber)
        {
            err = errNumber == 0 ? Error.OK : new Error(errNumber);
            gObj = null;
        }

        /// <summary> A successful result holding the answer. </summary>
        public SrpcResult(GObject obj)
        {
            err = Error.OK;
            gObj = obj;
        }

        public SrpcResult(Retcode code)
        {
            err = code == Retcode.OK ? Error.OK : new Error(ErrorCode.ClientIllegalArgument);
            gObj = null;
        }

        public override string ToString()
        {
            return "SrpcResult[" + err + ", " + (gObj == null ? "null" : gObj.Name) + "]";
        }
    }
}
