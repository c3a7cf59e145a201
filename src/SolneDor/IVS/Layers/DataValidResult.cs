using System;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// represents the result of a validation of user data in config layers
    /// each config layer has a function <see cref="ConfigLayer.dataValid()"/>.
    /// this function must return a DataValidResult.
    /// there are two helper functions <see cref="ConfigLayer.showError()"/>
    /// and <see cref="ConfigLayer.showInfo()"/> which should be used for this
    /// functionality
    /// </summary>
    public class DataValidResult
    {
        /// <summary>
        /// Holds the validity flag and message exactly as passed to the constructor; neither field
        /// is changed after construction.
        /// </summary>
        private Boolean _b;
        private String _s;

        /// <summary>
        /// creates an object of the DataValidResult class which represents the state of the result
        /// in a way that is readable by ConfigLayer-classes
        /// </summary>
        /// <param name="isValid">describes if data is valid - use <see cref="Message"/> to get a detailed error message</param>
        /// <see cref="ConfigLayer.showError()"/>
        /// <see cref="ConfigLayer.showInfo()"/>
        public DataValidResult(Boolean isValid) : this(isValid,"") {}
        /// <summary>
        /// creates an object of the DataValidResult class which represents the state of the result
        /// in a way that is readable by ConfigLayer-classes
        /// </summary>
        /// <param name="isValid">describes if data is valid</param>
        /// <param name="message">if the data is NOT valid, you can describe in a text the error that occured</param>
        public DataValidResult(Boolean isValid, String message)
        {
            _b = isValid;
            // The message is stored even when isValid is true, and the one-argument constructor
            // passes an empty string, so Message is never null unless a caller passes null.
            _s = message;
        }
        /// <summary>
        /// returns whether the parameter given by the constructor was true or false
        /// </summary>
        public Boolean IsValid { get { return _b; }}
        /// <summary>
        /// returns the message that was given by the constructor
        /// </summary>
        public String Message  { get { return _s; }}
    }
}
