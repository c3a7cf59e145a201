using System;
using System.Collections;
using SolneDor.IVS.Globals;
using DirectShowLib;

using GenericSampleSourceFilterClasses; 
namespace SolneDor.IVS.Renderer
{
	//this class is used if the testbed needs other mediatypes then the realstream
	//since then the inital mediatype will be replaced and we need the values for
	//displaying the image 
	public class DefaultImageForDirectShowTestStudio : ImageHandler
	{
		/// <summary>
		/// Media type from the test tool, passed on to the filter unchanged.
		/// </summary>
		private AMMediaType MyMediaType;

		public DefaultImageForDirectShowTestStudio(AMMediaType amt)
		{
			// The parameterless base constructor is used, so the synchronized buffer wrapper is
			// built here.
			mySyncdImageBuffer = ArrayList.Synchronized(MyImageBuffer);
			MyMediaType = amt;
			MyMediaSubType = MyMediaType.subType;
		}

		#region --dispose--
		/// <summary>
		/// Does nothing: the media type belongs to the caller and is not freed here.
		/// </summary>
		public override void Dispose()
		{

		}
		#endregion

		#region --SetMediaType--

		public override int SetMediaType(IGenericSampleConfig psc, int width, int height, int BufferSize)
		{
			Width = width; Height = height;
			CbData = BufferSize; 
			int hr = 0;
			// Uses the stored type, not one built from width and height; those values are kept
			// only for display.
			hr = psc.SetMediaTypeEx(MyMediaType, BufferSize);
			hr = GraphControl.CheckForError(hr, "SetMediaType,Error Setting Media Type");
			if (hr < 0)
				return hr;
			return 0;
		}
		#endregion
	}
}
