/*
 * Pairs an Error code with a typed result value.
 */
namespace SolneDor.IVS
{
    public class MethodResult<T>
    {
        public Error Result;
        public T ReturnValue;
        /// <summary>
        /// With only an error, ReturnValue stays default(T).
        /// </summary>
        public MethodResult(Error result)
        {
            this.Result = result;
            this.ReturnValue = default(T);
        }
        public MethodResult(Error result, T returnValue)
        {
            this.Result = result;
            this.ReturnValue = returnValue;
        }

        /// <summary>
        /// A bare value implies success, so Result is Error.OK.
        /// </summary>
        public MethodResult(T returnValue)
        {
            this.Result = Error.OK;
            this.ReturnValue = returnValue;
        }
    }
}
