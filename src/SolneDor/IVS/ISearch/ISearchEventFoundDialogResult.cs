namespace SolneDor.IVS.ISearch
{
	/// <summary>
	/// Rückgabetyp zur Klärung ob eine Veränderung im Bild gefunden wurde oder nicht
	/// </summary>
	public class ISearchEventFoundDialogResult
	{
        /// <summary>Wurde eine Veränderung gefunden?</summary>    
		public bool occurred = false;
        /// <summary>
        /// Starts as true, unlike occurred, which starts as false.
        /// </summary>
        public bool found = true;
        /// <summary>Soll das ISearch Overlay noch angezeigt werden oder nach Event Gefunden geschlossen werden</summary>
        public bool closeAfterEventFound = true;
        /// <summary>
        /// Starts false, so the dialog is shown unless the user opts out.
        /// </summary>
        public bool dontShowAgain = false;
	}
}
