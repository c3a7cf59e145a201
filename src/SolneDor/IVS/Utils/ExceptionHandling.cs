/*
 * Sends unhandled exceptions from the app domain and from Windows Forms threads into one log4net
 * handler. AddExceptionHandlers wires both events, and each event handler passes its exception
 * object to HandleUnhandledException. That method logs by kind: thread aborts as info,
 * out-of-memory errors throttled through a shared static counter, and other exceptions with type,
 * message, source, full entry and one level of inner exception. Objects that are not exceptions
 * are logged by type and text.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using System.Threading;


namespace  SolneDor.IVS.Utils
{
	public class ExceptionHandling
	{
		private const string _class = "ExceptionHandling";
		protected virtual string getName() { return _class; }
		/// <summary>
		/// Logger named after this class and shared by all the static methods.
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Count of OutOfMemoryExceptions seen by this process; it is never reset.
		/// </summary>
		private static int _oomCounter = 0;

		#region Konstruktoren

		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private ExceptionHandling()
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Adds handlers for an unhandled exception.
		/// </summary>
		public static void AddExceptionHandlers()
		{
			// Each call adds another subscription, so calling this twice logs every exception
			// twice.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
			Application.ThreadException += new ThreadExceptionEventHandler(OnGuiUnhandledException);
		}

		/// <summary>
		/// Handles an unhandled exception.
		/// </summary>
		/// <param name="o">Exception object (System.Exception or string).</param>
		public static void HandleUnhandledException(object o)
		{
			// Written for every input before any classification, so each path leaves at least this
			// error line.
			_log.Error("[ExceptionHandling.HandleUnhandledException] "+o);
			Exception e = o as Exception;

			if (e != null)
			{
				if (e is ThreadAbortException)
				{
					_log.Info("[ExceptionHandling.HandleUnhandledException] ThreadAbortException "+e.ToString());
				}
				else if (e is OutOfMemoryException)
				{
					// The fatal line is written only for the first out-of-memory exception, so
					// repeated ones do not flood the log.
					if (_oomCounter == 0)
					{
						_log.Fatal("[ExceptionHandling.HandleUnhandledException] OutOfMemoryException in "+e.Source);
					}
					_oomCounter++;
					// After that, a summary follows every hundredth: the 100th and 200th each add
					// one error line.
					if ((_oomCounter%100) == 0)
					{
						_log.Error("[ExceptionHandling.HandleUnhandledException] "+_oomCounter+" unhandled OutOfMemoryExceptions");
					}
				}
				else
				{
					_log.Warn("[ExceptionHandling.HandleUnhandledException] Exception = "+e.GetType());
					_log.Warn("[ExceptionHandling.HandleUnhandledException] Message = "+e.Message);
					_log.Warn("[ExceptionHandling.HandleUnhandledException] Source = "+e.Source);
					_log.Error("[ExceptionHandling.HandleUnhandledException]",e);
					// Only the immediate inner exception is expanded here.
					if (e.InnerException != null)
					{
						_log.Warn("[ExceptionHandling.HandleUnhandledException] Inner Exception = "+e.InnerException.GetType());
						_log.Warn("[ExceptionHandling.HandleUnhandledException] Inner Message = "+e.InnerException.Message);
						_log.Warn("[ExceptionHandling.HandleUnhandledException] Inner Source = "+e.InnerException.Source);
						_log.Error("[ExceptionHandling.HandleUnhandledException] Inner",e.InnerException);
					}
				}
			}
			else
			{
				// Reached when the object is not an Exception, which the domain event allows
				// because ExceptionObject is typed as object.
				_log.Warn("[ExceptionHandling.HandleUnhandledException] Exception = "+o.GetType());
				_log.Warn("[ExceptionHandling.HandleUnhandledException] FullText = "+o.ToString());
			}
		} // HandleUnhandledException

		/// <summary>
		/// Handles unhandled exceptions raised by the application's domain.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Unhandled exception arguments.</param>
		public static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
	   		HandleUnhandledException(e.ExceptionObject);
		} // OnUnhandledException

		/// <summary>
		/// Handles unhandled exceptions raised by the application's windows GUI.
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Thread exception arguments.</param>
		public static void OnGuiUnhandledException(object sender, ThreadExceptionEventArgs e)
		{
	   		HandleUnhandledException(e.Exception);
		} // OnGuiUnhandledException

		#endregion
	}
}
