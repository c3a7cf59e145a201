using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using log4net;
using System.Reflection;


namespace  SolneDor.IVS.Utils
{
	/// <summary>
	/// Helper for file operations
	/// </summary>
	public class FileHelper
	{
		private const string _class = "FileHelper";
		protected virtual string getName() { return _class; }
		protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Erro missing source file
		/// </summary>
		private const int ERR_FILENOTFOUND=1;
		
		/// <summary>
		/// Error target directory
		/// </summary>
		private const int ERR_CANNOTCREATEDIRECTORY=2;
		
		/// <summary>
		/// IO Exception
		/// </summary>
		private const int ERR_IOEXCEPTION=3;
		
		/// <summary>
		/// Source directory missing
		/// </summary>
		private const int ERR_DIRNOTFOUND=4;
		

		private FileHelper()
		{
		}
	

		#region Copy
	
		/// <summary>
		/// Appends <see cref="sub"/> to <see cref="dir"/> using the correct separator (/ or \)
		/// depending weather <see cref="dir"/> already has this separator as suffix.
		/// </summary>
		private static string subdir(string dir, string sub)
		{
			// Always joins with a backslash, adding one only when dir does not already end in it:
			// "C:\a" + "b" and "C:\a\" + "b" both give "C:\a\b".
			return dir + (dir.EndsWith("\\")?"":"\\") + sub;
		}

		/// <summary>
		/// Kopiert alle Dateien und Unterverzeichnisse eines Verzeichnisses in ein 
		/// Zielverzeichnis, wobei das Unterverzeichnis als Subdirektory im Ziel entsteht.
		/// </summary>
		/// <param name="srcDirName">Das Quellverzeichnis.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>siehe CopyDirectoryRecursive</returns>
		public static int CopyDirectoryWithRootRecursive(string srcDirName, string dstDirName)
		{
			DirectoryInfo diSrc=new DirectoryInfo(srcDirName);
			if (!diSrc.Exists)
				return ERR_DIRNOTFOUND;
			// The source folder's own name becomes a subfolder of the target: copying
			// "C:\src\data" to "D:\bak" writes into "D:\bak\data".
			return CopyDirectoryRecursive(diSrc, subdir(dstDirName,diSrc.Name));
		}

		/// <summary>
		/// Kopiert alle Dateien und Unterverzeichnisse eines Verzeichnisses in ein
		/// Zielverzeichnis, wobei nur der Inhalt des Quellverzeichnisses in das
		/// Zielverzeichnis kopiert wird.
		/// </summary>
		/// <param name="srcDirName">Das Quellverzeichnis.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>siehe CopyDirectoryRecursive</returns>
		public static int CopyDirectoryRecursive(string srcDirName, string dstDirName)
		{
			return CopyDirectoryRecursive(new DirectoryInfo(srcDirName), dstDirName);
		}

		/// <summary>
		/// Kopiert alle Dateien und Unterverzeichnisse eines Verzeichnisses in ein
		/// Zielverzeichnis, wobei nur der Inhalt des Quellverzeichnisses in das
		/// Zielverzeichnis kopiert wird.
		/// </summary>
		/// <param name="diSrc">Das Quellverzeichnis.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>Bei 0 erfolgreich kopiert. Fehlercodes:
		/// ERR_DIRNOTFOUND : Quellverzeichnis nicht gefunden<br/>
		/// ERR_CANNOTCREATEDIRECTORY : Subdirectory kann nicht angelegt werden<br/>
		/// ERR_IOEXCEPTION : Fehler beim Schreiben - z.B. Rechte</returns>
		public static int CopyDirectoryRecursive(DirectoryInfo diSrc, string dstDirName)
		{
			if (!diSrc.Exists)
				return ERR_DIRNOTFOUND;
			// Copying continues after a failure; result keeps the code of the last failure seen,
			// so one bad file does not stop the rest.
			int error=0;
			int result=0;
			// copy in sourcedirectory
			error = CopyDirectory(diSrc, dstDirName);
			if (error != 0)
				result = error;
			// look for crecursive copy in subfolders			
			DirectoryInfo[] subDirs = diSrc.GetDirectories();
			for(int i=0;i<subDirs.Length;i++)
			{			
				error =  CopyDirectoryRecursive(subDirs[i], subdir(dstDirName,subDirs[i].Name));
				if (error != 0)
					result = error;
			}
			return result;;
		}

		/// <summary>
		/// Kopiert alle Dateien aus eines Verzeichnisses in ein Zielverzeichnis.
		/// </summary>
		/// <param name="diSrc">Das Quellverzeichnis.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>Bei 0 erfolgreich kopiert. Fehlercodes:
		/// ERR_DIRNOTFOUND : Quellverzeichnis nicht gefunden<br/>
		/// ERR_CANNOTCREATEDIRECTORY : Subdirectory kann nicht angelegt werden<br/>
		/// ERR_IOEXCEPTION : Fehler beim Schreiben - z.B. Rechte</returns>
		public static int CopyDirectory(string srcDirName, string dstDirName)
		{
			return CopyDirectory(new DirectoryInfo(srcDirName), dstDirName);
		}

		/// <summary>
		/// Kopiert alle Dateien aus eines Verzeichnisses in ein Zielverzeichnis.
		/// </summary>
		/// <param name="diSrc">Das Quellverzeichnis.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>Bei 0 erfolgreich kopiert. Fehlercodes:
		/// ERR_DIRNOTFOUND : Quellverzeichnis nicht gefunden<br/>
		/// ERR_CANNOTCREATEDIRECTORY : Subdirectory kann nicht angelegt werden<br/>
		/// ERR_IOEXCEPTION : Fehler beim Schreiben - z.B. Rechte</returns>
		public static int CopyDirectory(DirectoryInfo diSrc, string dstDirName)
		{
			if (!diSrc.Exists)
				return ERR_DIRNOTFOUND;
			FileInfo[] files = diSrc.GetFiles();
			int result=0;
			int error=0;
			for(int i=0;i<files.Length;i++)
			{
				error = CopyFile(files[i],dstDirName);
				if (error != 0)
					result = error;
			}
			return result;
		}

		/// <summary>
		/// Kopiert eine Datei in das Zielverzeichnis.
		/// </summary>
		/// <param name="srcFileName">Dateiname der Quelldatei.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>Bei 0 erfolgreich kopiert. Fehlercodes:
		/// ERR_FILENOTFOUND : Quelldatei nicht gefunden<br/>
		/// ERR_CANNOTCREATEDIRECTORY : Subdirectory kann nicht angelegt werden<br/>
		/// ERR_IOEXCEPTION : Fehler beim Schreiben - z.B. Rechte</returns>
		public static int CopyFile(string srcFileName, string dstDirName)
		{
			return CopyFile(new FileInfo(srcFileName), dstDirName);
		}

		/// <summary>
		/// Kopiert eine Datei in das Zielverzeichnis. Gibt es das Zielverzeichnis nicht,
		/// wird es neu angelegt.<br/>
		/// Vorhaendene Dateien werden ueberschrieben.
		/// </summary>
		/// <param name="fiSrc">Die Quelldatei.</param>
		/// <param name="dstDirName">Das Zielverzeichnis.</param>
		/// <returns>Bei 0 erfolgreich kopiert. Fehlercodes:
		/// ERR_FILENOTFOUND : Quelldatei nicht gefunden<br/>
		/// ERR_CANNOTCREATEDIRECTORY : Subdirectory kann nicht angelegt werden<br/>
		/// ERR_IOEXCEPTION : Fehler beim Schreiben - z.B. Rechte</returns>
		public static int CopyFile(FileInfo fiSrc, string dstDirName)
		{
			if (!fiSrc.Exists)
				return ERR_FILENOTFOUND;
			DirectoryInfo diDst=new DirectoryInfo(dstDirName);
			// The target folder is created on demand, including missing parent folders.
			if (!diDst.Exists)
			{
				try
				{
					diDst.Create();
				}
				catch (Exception) // evtl specific catch 
				{
					return ERR_CANNOTCREATEDIRECTORY;
				}
			}
			try
			{
				// Existing target files are overwritten.
				fiSrc.CopyTo(subdir(diDst.FullName, fiSrc.Name), true);
			}
			catch (Exception) // evtl specific catch
			{
				// Any copy failure, including access rights, is reported as ERR_IOEXCEPTION.
				return ERR_IOEXCEPTION;
			}				
			return 0;			
		}

		#endregion
		
		/// <summary>
		/// Liest die gesamten Daten eines ListView aus und schreibt sie als CSV in eine
		/// Datei. Jede Spalte wird dabei in Doppel-Quotes geschrieben, innerhalb der
		/// Spalten enthaltene Double-Quotes werden mit Backslash maskiert.
		/// Die Daten werden durch das TAB-Zeichen getrennt.
		/// </summary>
		/// <param name="view">Der ListView.</param>
		/// <param name="filename">Der Zieldateiname.</param>
		public static Error ListViewToCSV(ListView view, string filename)
		{
			return ListViewToCSV(view, '\t', filename);
		}

		/// <summary>
		/// Liest die gesamten Daten eines ListView aus und schreibt sie als CSV in eine
		/// Datei. Jede Spalte wird dabei in Doppel-Quotes geschrieben, innerhalb der
		/// Spalten enthaltene Double-Quotes werden mit Backslash maskiert.
		/// Die Daten werden durch den definierten Spaltentrenner getrennt.
		/// </summary>
		/// <param name="view">Der ListView.</param>
		/// <param name="separator">Der Spaltenseparator.</param>
		/// <param name="filename">Der Zieldateiname.</param>
		public static Error ListViewToCSV(ListView view, char separator, string filename)
		{
            _log.Info("[FileHelper.SortList] ListViewToCSV [ " + filename + " ], separator = " + separator);
			StreamWriter writer=null;
			try
			{
				// Encoding.GetEncoding(0) is the system default ANSI code page, so characters
				// outside it may be lost.
				writer=new StreamWriter(filename, false, Encoding.GetEncoding(0));
				// Assumes at least one column; with none, Columns[-1] throws and the method
				// returns Error.Unknown.
				for(int i=0;i<view.Columns.Count-1;i++)
				{
					writer.Write(formatString(view.Columns[i].Text));
					writer.Write(separator);
				}
				writer.WriteLine(formatString(view.Columns[view.Columns.Count-1].Text));
				foreach (ListViewItem item in view.Items)
				{
					for(int i=0;i<item.SubItems.Count-1;i++)
					{
						writer.Write(formatString(item.SubItems[i].Text));
						writer.Write(separator);
					}
                    //added devices translations colum
                    //problem: if the language is not german, then the last colum is the device translations colum
                    if (item.ToolTipText != null && !item.ToolTipText.Equals(String.Empty) )
                    {
                        writer.Write(formatString(item.ToolTipText));
                        writer.Write(separator);
                    }
					writer.WriteLine(formatString(item.SubItems[item.SubItems.Count-1].Text));
				}
				writer.Flush();
			}
			catch (Exception e)
			{
				_log.Warn("[FileHelper.SortList]",e);
				return Error.Unknown;
			}
			finally
			{
				if (writer!=null)
					writer.Close();
			}
			return Error.OK;
		}

		private static string formatString(string str)
		{
			// Embedded quotes become \" rather than the doubled "" of RFC 4180 CSV, so readers
			// must expect backslash escaping. A null text would throw here.
			return "\""+str.Replace("\"","\\\"")+"\"";
		}
	}
}
