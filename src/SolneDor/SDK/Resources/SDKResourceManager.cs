/*
 * Loads the embedded "SolneDor.SDK.Resources.Strings" resources once, for the thread's UI culture,
 * when the factory builds an instance; later lookups read that cached set.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;

namespace SolneDor.SDK.Resources
{

	/// :exclude:
	public class SDKResourceManager
	{
		private ResourceManager	_resMgr;
		private ResourceSet		_resSet;
		

		public static SDKResourceManager GetManager()
		{	
			SDKResourceManager resMgr	= new SDKResourceManager();
			if( false == resMgr.init() )
				resMgr = null;

			return resMgr;		
		}


		private SDKResourceManager()
		{}


		private bool init()
		{
			Assembly	curAssembly = Assembly.GetExecutingAssembly();
			try
			{
				_resMgr = new ResourceManager("SolneDor.SDK.Resources.Strings", Assembly.GetExecutingAssembly());
			}
			catch( Exception)
			{
				return false;
			}
					
			CultureInfo	culture = Thread.CurrentThread.CurrentUICulture;
			// The set is fixed here, so later changes to the thread's culture are not seen;
			// tryParents lets parent cultures fill in.
			_resSet = _resMgr.GetResourceSet(culture, true, true);

			return true;
		}


		public string GetString( string key )
		{
			// Stays empty when no resource set was found; a key missing from an existing set gives
			// null instead.
			string sStr	= string.Empty;
			
			//
			// First check if resource set exists
			//
			if( null != _resSet )
			{
				sStr	= _resSet.GetString(key);
			}

			return sStr;
		}

	}
}
