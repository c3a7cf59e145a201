/*
 * Serializable motion-detection outcome: an integer Result plus the grid cells found active, each
 * a MotionDetectionArea of Line and Column that XML serialization writes as Area elements.
 */
using System;

using System.Collections;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class MotionDetectionResult
	{
		public int Result;

		[XmlArray("ActiveArea")]
		[XmlArrayItem("Area", typeof(MotionDetectionArea))]
		public ArrayList ActiveArea = new ArrayList();
	}

	[Serializable]
	public class MotionDetectionArea
	{
		public int Line;
		public int Column;

		public MotionDetectionArea()
			: this(0, 0)
		{
		}

		public MotionDetectionArea(int line, int column)
		{
			Line = line;
			Column = column;
		}
	}

}
