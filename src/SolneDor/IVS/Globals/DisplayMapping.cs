using System;


namespace SolneDor.IVS.Globals
{

	/// <summary>
	/// Pairs a popup display with a whole-display id; the default (-1, -1) targets the main window.
	/// </summary>
	[Serializable()]
	public class DisplayMapping
	{
		/// <summary>
		/// Creates a new instance of DisplayMapping.
		/// </summary>
		public DisplayMapping() : this(-1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of DisplayMapping.
		/// </summary>
		public DisplayMapping(Int32 popUpDisplay, Int64 DisplayModuleID)
		{
			// The parameters share the field names, so "this." is what makes these assignments
			// reach the fields.
			this.popUpDisplay = popUpDisplay;
			this.DisplayModuleID = DisplayModuleID;
		}

		/// <summary>
		/// this can be -1 = mainwindow or a valid display id number.
		/// </summary>
		public Int32 popUpDisplay;
		/// <summary>
		/// whole display id
		/// </summary>
		public Int64 DisplayModuleID;
	}

}
