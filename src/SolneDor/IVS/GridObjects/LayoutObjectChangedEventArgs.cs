using System;

namespace SolneDor.IVS.GridObjects
{
	/// <summary>
	/// The selected icon of a layout tile changed: its label and the placement of its layout element.
	/// </summary>
	public class LayoutObjectChangedEventArgs : EventArgs
	{
		public string Text;
		public float Size;
		public float RotationAngle;
		public bool Mirrored;
		public bool ShowLabelAlways;

		public LayoutObjectChangedEventArgs(string text, float size, float rotationAngle, bool mirrored, bool showLabelAlways)
		{
			Text = text;
			Size = size;
			RotationAngle = rotationAngle;
			Mirrored = mirrored;
			ShowLabelAlways = showLabelAlways;
		}
	}
}
