namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// this class represents a class for displaying a framerate with its default ToString method
    /// </summary>
    public class FramerateDisplay
    {
        /// <summary>
        /// this readonly public value holds the framerate in [ms]
        /// </summary>
        public readonly int Framerate;

        public FramerateDisplay(int framerate)
        {
            Framerate = framerate;
        }

        public override string ToString()
        {
            // Divides by 1000f so the text shows the value scaled down by a thousand with one or
            // two decimals, e.g. 25000 shows as "25.0" and 12345 as "12.35".
            return string.Format("{0:#0.0#}", Framerate / 1000f);
        }
    }
}
