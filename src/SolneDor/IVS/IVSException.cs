/*
 * Wraps an Error value and uses its ToString text as the exception message.
 */
using System; 

namespace SolneDor.IVS {
	public class IVSException : ApplicationException {
		private Error err;
		
		public IVSException(Error err) : base(err.ToString()) {
			this.err = err;
		}

		public Error Err{
			get{
				return this.err;
			}
		}

	}
}
