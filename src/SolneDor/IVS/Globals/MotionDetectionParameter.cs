/*
 * Serializable settings for motion detection on one input: a grid of Lines by Columns cells, a
 * Sensibility value, a dead time and the list of armed cells. The parameterless constructor yields
 * input 1 with a 12 by 16 grid and Sensibility 50000.
 */
using System;

using System.Xml.Serialization;
using System.Collections;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class MotionDetectionParameter
	{
		private static int DEFAULT_LINES = 12;
		private static int DEFAULT_COLUMNS = 16;
		private static int DEFAULT_SENSIBILITY = 50000;

		public int InputNumber;
		public int Lines;
		public int Columns;
		public int Sensibility;
		public bool AlreadyInDB;
        public long DeadTime = 60000;

        [XmlArray("ArmedArea")]
		[XmlArrayItem("Area", typeof(MotionDetectionArea))]
		public ArrayList ArmedArea = new ArrayList();

		public MotionDetectionParameter()
			: this(1)
		{
		}

		public MotionDetectionParameter(int inputNumber)
			: this(inputNumber, DEFAULT_LINES, DEFAULT_COLUMNS, DEFAULT_SENSIBILITY)
		{
		}

		public MotionDetectionParameter(int inputNumber, int lines, int columns, int sensibility)
		{
			InputNumber = inputNumber;
			Lines = lines;
			Columns = columns;
			Sensibility = sensibility;
		}
	}
}
