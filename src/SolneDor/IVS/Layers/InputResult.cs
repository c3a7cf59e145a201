using System;
using System.Windows.Forms;

namespace SolneDor.IVS.Layers
{
    /// <summary>
    /// Class InputResult
    /// returns the result of an inputborder
    /// </summary>
    public class InputResult
    {
        /// <summary>
        /// Fields are public and mutable; the parameterless constructor leaves Result at its
        /// default and Input null.
        /// </summary>
        public DialogResult Result;
        public String Input;

        public InputResult()
        {
        }

        public InputResult(DialogResult result, String input)
        {
            Result = result;
            Input = input;
        }
    }
}
