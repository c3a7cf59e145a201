/*
 * Wraps a caught exception as an IVS error with code Unknown, keeping the exception so callers and
 * ToString can report its message and stack trace.
 */
namespace SolneDor.SDK
{
    using System;

    internal class ExceptionError : SolneDor.IVS.Error
    {
        private Exception _ex;

        /// <summary>
        /// The error code is Unknown whatever the exception type, so callers must inspect Exception
        /// to tell failures apart.
        /// </summary>
        public ExceptionError(Exception ex) : base(SolneDor.IVS.ErrorCode.Unknown)
        {
            this._ex = ex;
        }

        public Exception Exception
        {
            get
            {
                return this._ex;
            }
        }

        public override string ToString()
        {
            return (base.ToString() + " " + this._ex.Message + " " + this._ex.StackTrace);
        }
    }
}
