using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;

using FileUtils = SolneDor.IVS.Globals.FileUtils;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Stellt statische Funktionen zur Verfügung, die häufig im
    /// UI-Teil, aber auch an anderer Stelle benötigt werden.
    /// Jegliche zur Verfügung gestellten Funktionen sind statisch, so dass
    /// einfach ein Zugriff über UIUtilities.Foo() erfolgen kann.
    /// </summary>
    public class UIUtilities
    {
        private const string _class = "UIUtilities";
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Used by MakeFullscreen to move and resize the window in one call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int X, int Y, int width, int height, uint flags);


        /// <summary>
        /// Verhindert, dass andere Klassen wegen des versteckten Konstruktors instanziert
        /// werden können.
        /// </summary>
        private UIUtilities()
        {
        } // UIUtilities

        /// <summary>
        /// Zeigt die Datei mit den unterstützten Geräten an.
        /// </summary>
        /// <param name="callback"></param>
        public static void ShowSupportedDevices(Globals.Action<string, string> callback)
        {
            string methodName = "[UIUtilities.ShowSupportedDevices]";
            _log.Info(methodName);

            string title = Constants.GetString("Error.SupportedDevicesMsg");
            string error_msg;
            string manFilename = FileUtils.CombinePath(Utilities.GetInstallationDirectory(),
                                                        @"Manual",
                                                        @"SolneDor 5 Supported Devices.pdf");
            // A missing file is reported through the callback rather than as an exception.
            if (!File.Exists(manFilename))
            {
                error_msg = string.Format(Constants.GetString("ErrorSupportedDevicesDescFile"), manFilename);
                callback(title, error_msg);
            }
            else
            {
                using (Process process = new Process())
                {
                    try
                    {
                        process.StartInfo.FileName = manFilename;
                        // UseShellExecute opens the file with the viewer associated with its
                        // extension. Disposing the Process object does not close that viewer.
                        process.StartInfo.UseShellExecute = true;
                        process.StartInfo.RedirectStandardOutput = false;
                        process.Start();
                    }
                    catch (Exception e)
                    {
                        _log.Error(methodName, e);
                        error_msg = string.Format(Constants.GetString("Error.ManualDescException"), e.Message);
                        callback(title, error_msg);
                    }
                }
            }
        } // ShowSupportedDevices

        /// <summary>
        /// Zeigt die Benutzerhandbuch-Datei der aktuellen Sprache an.
        /// </summary>
        /// <param name="callback"></param>
        public static void ShowUserManual(Globals.Action<string, string> callback)
        {
            string methodName = "[UIUtilities.ShowUserManual]";
            _log.Info(methodName);

            string title = Constants.GetString("Error.ManualMsg");
            string error_msg;

            DirectoryInfo parentDirectory = new DirectoryInfo(Utilities.GetInstallationDirectory());
            DirectoryInfo manualDirectory = new DirectoryInfo(Path.Combine(parentDirectory.FullName, "Manual"));
            if (!manualDirectory.Exists)
            {
                error_msg = string.Format(Constants.GetString("Error.ManualDescDirectory"), parentDirectory.FullName, "Manual");
                callback(title, error_msg);
                return;
            }

            Dictionary<string, FileInfo> dictLanguageToManual = new Dictionary<string, FileInfo>();
            _log.Debug(methodName + " Searching for manual files in " + manualDirectory.FullName);
            //Search for manualfiles for all languages
            string manualFilesPatternString = "SolneDor 5 Manual*";
            // The first installation ID decides which file-name pattern is searched.
            if (CoreServiceHelper.GetIEntityMgrProxy(CoreServiceHelper.GetInstallationIDs()[0]).LicenseManager.IsDALVITROVersion)
            {
                manualFilesPatternString = "SuperLoLux HD Manual*";
            }
            FileInfo[] files = manualDirectory.GetFiles(manualFilesPatternString);
            foreach (FileInfo file in files)
            {
                // Strips the extension, so a file named "<prefix>_de.pdf" becomes "<prefix>_de".
                string filenamePath = file.Name.Substring(0, file.Name.Length - file.Extension.Length); // Remove extension
                // The underscore must not be the first character. Everything after the first
                // underscore is the language key, lowercased so it matches the lookup at 143.
                if (filenamePath.IndexOf("_") > 0)
                {
                    //the part between the underscore and the file ending (point) is the language
                    string currentFileLanguage = filenamePath.Substring(filenamePath.IndexOf(@"_") + 1).ToLowerInvariant();
                    try
                    {
                        //test if the culture name is available in .NET
                        new CultureInfo(currentFileLanguage);
                        //save file in a dictinary with the culture name as key
                        dictLanguageToManual[currentFileLanguage] = file;
                        _log.Debug(methodName + " Found " + currentFileLanguage + " manual "
                            + file.Name);
                    }
                    catch (Exception)
                    {
                        //currentFileLanguage is not a valid language
                        continue;
                    }
                }
            }
            _log.Info("Having " + dictLanguageToManual.Count + " manuals");
            CultureInfo uiCultureInfo = Thread.CurrentThread.CurrentUICulture;
            string languageAbbrev = LocalizationUtils.GetNeutralCulture(uiCultureInfo).Name.ToLowerInvariant();
            FileInfo manualFileInfo = null;
            //-) Check if there is a manual with the abbreviation >uiculture<
            //   -) There exists also enUs and enGB!
            if (dictLanguageToManual.Count > 0)
            {
                if (dictLanguageToManual.ContainsKey(languageAbbrev))
                {
                    manualFileInfo = dictLanguageToManual[languageAbbrev];
                    _log.Info("Exact match for " + languageAbbrev + " :" + manualFileInfo.Name);
                }
                else
                {
                    //Manualname alle Ueberpruefen und falls einer Uebereinstimmt nehmen
                    List<ISolneDorCultureInfo> cultureInfos = new List<ISolneDorCultureInfo>(LocalizationUtils.AllCultures);
                    // When there is no exact match, the first abbreviation in
                    // LocalizationUtils.AllCultures order that has a manual wins.
                    List<string> abbreviations = cultureInfos.ConvertAll(c => c.Abbreviation);

                    foreach (string abbr in abbreviations)
                    {
                        if (dictLanguageToManual.ContainsKey(abbr))
                        {
                            manualFileInfo = dictLanguageToManual[abbr];
                            break;
                        }
                    }
                    if (manualFileInfo == null)
                    {
                        //choose the first file, by chance
                        manualFileInfo = new List<FileInfo>(dictLanguageToManual.Values)[0];
                    }
                }
            }
            // This is null only when no file with a valid language suffix was found.
            if (manualFileInfo != null)
            {
                using (Process process = new Process())
                {
                    try
                    {
                        process.StartInfo.FileName = manualFileInfo.FullName;
                        process.StartInfo.UseShellExecute = true;
                        process.StartInfo.RedirectStandardOutput = false;
                        process.Start();
                    }
                    catch (Exception e)
                    {
                        _log.Error(methodName, e);
                        error_msg = string.Format(Constants.GetString("Error.ManualDescException"), e.Message);
                        callback(title, error_msg);
                    }
                }
            }
            else
            {
                error_msg = string.Format(Constants.GetString("Error.ManualDescFile"), manualDirectory.FullName);
                callback(title, error_msg);
                return;
            }
        } // ShowUserManual

        /// <summary>
        /// Returns a grid layer for any entity. A non-layer entity is wrapped in a new 1x1 layer.
        /// Error.OK can still come with a null layerEntity when the reloaded entity is not a
        /// GridLayerEntity, so callers must check both.
        /// </summary>
        public static Error CreateGridLayerEntity(IEntity entity, out GridLayerEntity layerEntity)
        {
            string methodName = "[UIUtilities.CreateGridLayerEntity]";
            _log.DebugFormat("{0} {1}", methodName, entity.ToString());

            layerEntity = null;

            if (CoreServiceHelper.IsSubType(EntityType.GridLayer, entity))
            {
                // The type check can pass while the object is not a GridLayerEntity instance. In
                // that case the entity is reloaded by ID to get the typed object.
                layerEntity = entity as GridLayerEntity;
                if (layerEntity == null)
                {
                    Error error = Error.Unknown;
                    IEntity iEntity;

                    error = CoreServiceHelper.GetIEntityMgrProxy(entity.InstallationID).GetEntityByID(entity.ID, out iEntity);
                    if (error != Error.OK)
                    {
                        _log.WarnFormat("{0} Could not load Entity {1}: {2}", methodName, entity.ToString(), error.ToString());
                        return error;
                    }

                    layerEntity = iEntity as GridLayerEntity;
                }
            }
            else
            {
                layerEntity = GridLayerEntity.Create1x1Layer(entity);
                if (layerEntity == null)
                {
                    _log.WarnFormat("{0} Could not createGridLayerEntity from {1}", methodName, entity.ToString());
                    return Error.Unknown;
                }

                // The wrapper gets a fresh ID from the installation and takes over the name and
                // media of the wrapped entity.
                layerEntity.ID = CoreServiceHelper.NextID(entity.InstallationID);
                layerEntity.Name = entity.Name;
                layerEntity.MediaID = entity.MediaID;
            }

            return Error.OK;
        }

        public static void ExecuteCommand(string cmd)
        {
            ExecuteCommand(cmd, null);
        }

        public static void BeginExecuteCommand(string cmd)
        {
            BeginExecuteCommand(cmd, null);
        }

        public static void ExecuteCommand(string cmd, string args)
        {
            string methodName = "[UIUtilities.ExecuteCommand]";
            _log.Info(methodName + " " + cmd + " [" + args + "]");

            Process process = new Process();
            try
            {
                process.StartInfo.FileName = cmd;
                // The process starts in the command's own folder. A null or empty cmd makes
                // FileInfo throw, which is caught and logged like a start failure.
                process.StartInfo.WorkingDirectory = new FileInfo(cmd).DirectoryName;
                // Null or empty arguments leave Arguments unset.
                if ((args != null) && (args != string.Empty)) process.StartInfo.Arguments = args;
                process.Start();

            }
            catch (Exception e)
            {
                _log.Warn(methodName + " " + cmd + " [" + args + "]", e);
            }
        }

        delegate void BeginExecuteCommandDelegate(string cmd, string args);
        public static void BeginExecuteCommand(string cmd, string args)
        {
            // BeginInvoke runs ExecuteCommand on a thread-pool thread and returns at once.
            // EndInvoke is never called, and failures are only logged inside ExecuteCommand.
            BeginExecuteCommandDelegate process = new BeginExecuteCommandDelegate(ExecuteCommand);
            process.BeginInvoke(cmd, args, null, null);
        }

        public static void OpenMailApplication(string to, string[] cc, string subject, string body, string attach)
        {
            string methodName = "[UIUtilities.OpenMailApplication]";
            _log.Info(methodName + " mailto:" + to + ", subject: " + subject + ", attachment: " + attach);

            StringBuilder buf = new StringBuilder();
            buf.Append("mailto:" + to);

            // concat holds the separator for the next field: "?" before the first one, "&" after
            // it. Entries of cc are written into the bcc field.
            string concat = "?";
            if (cc != null && cc.Length > 0)
            {
                buf.Append(concat + "bcc=");
                for (int i = 0; i < cc.Length; i++)
                {
                    buf.Append(cc[i]);
                    if (i != cc.Length - 1)
                        buf.Append(",");
                }
                concat = "&";
            }
            // With to "a@x", cc {"b", "c"}, subject "S" and body "B" the result is
            // "mailto:a@x?bcc=b,c&subject=S&body=B". Without cc it is
            // "mailto:a@x?subject=S&body=B".
            buf.Append(concat + "subject=" + Uri.EscapeDataString(subject ?? string.Empty));

            concat = "&";
            buf.Append("&body=" + Uri.EscapeDataString(body ?? string.Empty));

            if (attach != null && attach != string.Empty)
            {
                // The attachment path is wrapped in double quotes so a path containing spaces
                // stays one value.
                buf.Append("&Attach=" + '"' + attach + '"');
            }

            _log.Debug(methodName + " " + buf.ToString());
            using (Process process = new Process())
            {
                try
                {
                    // With UseShellExecute the mailto URI is handed to the registered mail
                    // handler.
                    process.StartInfo.FileName = buf.ToString();
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.Start();
                }
                catch (Exception e)
                {
                    _log.Error(methodName, e);
                }
            }
        }

        /// <summary>
        /// Check if point is valid and visible on the screens of the user
        /// </summary>
        /// <param name="wa">working area, but this also includes systembar, this area should be visible</param>
        /// <param name="ul">the point should be inside this bounds</param>
        /// <param name="ur">alternativ the point should be inside this bounds</param>
        /// <returns></returns>
        public static bool IsPositionValid(Rectangle wa, Point ul, Point ur)
        {
            string methodName = "[UIUtilities.IsPostionValid]";
            _log.Debug(methodName + " wa = " + wa + ", ul = " + ul + ", ur " + ur);
            // The area is widened upward by the caption height and gets half a caption height more
            // in height. For example, a working area (0, 0, 1920, 1040) with caption height 23
            // becomes (0, -23, 1920, 1051), which covers y from -23 up to but not including 1028.
            // Rectangle.Contains excludes the right and bottom edges, so a point at exactly x =
            // 1920 is outside.
            Rectangle visibleArea = new Rectangle(wa.Left,
                                                  wa.Top - SystemInformation.CaptionHeight,
                                                  wa.Width,
                                                  wa.Height + (SystemInformation.CaptionHeight / 2));
            _log.Debug(methodName + " Check if " + visibleArea + " contains " + ul + " or " + ur);
            // One visible corner is enough for the position to count as valid.
            if (visibleArea.Contains(ul) || visibleArea.Contains(ur))
            {
                _log.Debug(methodName + " true");
                return true;
            }
            _log.Debug(methodName + " false");
            return false;
        }

        /// <summary>
        /// Check if point is valid and visible on any screens of the user
        /// </summary>
        /// <param name="ul">the point should be inside the working area of a screen</param>
        /// <param name="ur">alternativ the point should be inside the working area of a screen</param>
        /// <returns></returns>
        public static bool IsPositionValid(Point ul, Point ur)
        {
            string methodName = "[UIUtilities.IsPostionValid]";
            _log.Debug(methodName + " ul = " + ul + ", ur " + ur);
            //Check Requirements
            if (Screen.AllScreens.Length == 0 || Screen.AllScreens[0].Bounds == Rectangle.Empty)
            {
                _log.Info(methodName + " No valid screen info, skip any checks for screen position");
                return true;
            }
            foreach (Screen screen in Screen.AllScreens)
            {
                if (IsPositionValid(screen.WorkingArea, ul, ur))
                    return true;
            }
            _log.Info(methodName + " No valid position");
            return false;
        }

        public static bool IsPositionValid(Rectangle rect)
        {
            // An empty rectangle is never a valid position.
            if (rect == Rectangle.Empty)
                return false;
            // The top-left and top-right corners are tested so that at least one end of the title
            // bar lies on a screen.
            return IsPositionValid(new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top));
        }

        /// <summary>
        /// Liefert die zusätzliche Höhe die eine Textbox oder Label braucht um den übergebenen Text
        /// in mehreren Zeile darstellen zu können.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="ctrl"></param>
        /// <param name="txt"></param>
        /// <returns></returns>
        public static int CalcHeightForText(Form form, Control ctrl, string txt)
        {
            float height = 0;
            Graphics gx = ctrl.CreateGraphics();
            // Measuring with the client width wraps the text, so the height covers every wrapped
            // line.
            height = gx.MeasureString(txt, ctrl.Font, ctrl.ClientRectangle.Width).Height;
            int saveSpace = 0;

            if (height > ctrl.ClientRectangle.Height)
            {
                // The caption height is added as a margin on top of the overflow. A measured 60, a
                // client height of 40 and a caption of 23 give 23 + 20 = 43.
                saveSpace = SystemInformation.CaptionHeight + ((int)height - ctrl.ClientRectangle.Height);
            }
            return saveSpace;
        } // CalcHeightForText

        /// <summary>
        /// Setzt die Höhe der Form abhängig vom Text und der Control
        /// </summary>
        /// <param name="form"></param>
        /// <param name="ctrl"></param>
        /// <param name="txt"></param>
        public static void SetHeightForText(Form form, Control ctrl, string txt)
        {
            form.Height += CalcHeightForText(form, ctrl, txt);
        } // SetHeightForText

        /// <summary>
        /// Sets the Style/Layout for the Given Control
        /// 'FlatStyle.System for GroupBoxes, Labels, Buttons, OwnerDrawn Header for Tables
        /// </summary>
        /// <param name="control"></param>
        public static void ApplyStyle(Control control)
        {
            // A control named PageCaption keeps its style, and its children are not visited
            // either.
            if (control.Name.Equals("PageCaption", StringComparison.OrdinalIgnoreCase))
                return;

            // Controls that match none of these types are left unchanged, and their children are
            // not visited.
            if (control is ContainerControl)
                ApplyStyleToContainer((ContainerControl)control);
            else if (control is ButtonBase)
                ApplyStyleToButton((ButtonBase)control);
            else if (control is GroupBox)
                ApplyStyleToGroupBox((GroupBox)control);
            else if (control is TextBox)
                ApplyStyleToTextBox((TextBox)control);
            else if (control is Label)
                ApplyStyleToLabel((Label)control);
            else if (control is Panel)
                ApplyStyleToPanel((Panel)control);
        }

        /// <summary>
        /// CallMethod for Container
        /// </summary>
        /// <param name="container"></param>
        public static void ApplyStyleToContainer(ContainerControl container)
        {
            foreach (Control control in container.Controls)
            {
                ApplyStyle(control);
            }
        }

        /// <summary>
        /// Callmethod for Panel
        /// </summary>
        /// <param name="panel"></param>
        public static void ApplyStyleToPanel(Panel panel)
        {
            foreach (Control control in panel.Controls)
            {
                ApplyStyle(control);
            }
        }

        /// <summary>
        /// Method for GroupBox
        /// </summary>
        /// <param name="gb"></param>
        public static void ApplyStyleToGroupBox(GroupBox gb)
        {
            gb.FlatStyle = FlatStyle.System;
            foreach (Control control in gb.Controls)
            {
                ApplyStyle(control);
            }
        }

        /// <summary>
        /// Method for Button and other ButtonBase
        /// </summary>
        /// <param name="b"></param>
        public static void ApplyStyleToButton(ButtonBase b)
        {
            b.FlatStyle = FlatStyle.Standard;
        }

        /// <summary>
        /// Method for TextBoxes. It also applys a MaxLength on all Namefields and Descriptionfields
        /// </summary>
        /// <param name="tb"></param>
        public static void ApplyStyleToTextBox(TextBox tb)
        {
            if (tb.Name.Equals("tbname", StringComparison.OrdinalIgnoreCase) ||
                tb.Name.Equals("tbdesc", StringComparison.OrdinalIgnoreCase) ||
                tb.Name.Equals("tbdescription", StringComparison.OrdinalIgnoreCase))
            {
                // Name and description fields are limited to 100 characters.
                tb.MaxLength = 100;
            }
        }

        public static void ApplyStyleToLabel(Label l)
        {
            l.FlatStyle = FlatStyle.Standard;
            l.TextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Method for DatePicker and TimePicker
        /// </summary>
        /// <param name="value">The date/time value to assign to DateTimePicker</param>
        /// <param name="datepicker">The date component to modify</param>
        /// <param name="timepicker">The time component to modify</param>
        public static void setDateAndTimePicker(DateTime value, DateTimePicker datepicker, DateTimePicker timepicker)
        {
            // Assigning a Value outside MinDate..MaxDate throws, so the value is clamped to each
            // picker's own range separately.
            if (value > datepicker.MaxDate)
            {
                datepicker.Value = datepicker.MaxDate;
            }
            else if (value < datepicker.MinDate)
            {
                datepicker.Value = datepicker.MinDate;
            }
            else
            {
                datepicker.Value = value;
            }
            if (value > timepicker.MaxDate)
            {
                timepicker.Value = timepicker.MaxDate;
            }
            else if (value < timepicker.MinDate)
            {
                timepicker.Value = timepicker.MinDate;
            }
            else
            {
                timepicker.Value = value;
            }
        }

        /// <summary>
        /// Method for DatePicker and TimePicker
        /// </summary>
        /// <param name="datepicker">The date component to modify</param>
        /// <param name="timepicker">The time component to modify</param>
        public static DateTime getDateAndTimePicker(DateTimePicker datepicker, DateTimePicker timepicker)
        {
            DateTime day = datepicker.Value;
            // The date comes from the date picker and the time of day from the time picker, down
            // to milliseconds. The Kind is always Unspecified.
            return new DateTime(day.Year, datepicker.Value.Month, datepicker.Value.Day,
                                timepicker.Value.Hour,
                                timepicker.Value.Minute, timepicker.Value.Second,
                                timepicker.Value.Millisecond,
                                DateTimeKind.Unspecified);
        }

        /// <summary>
        /// Passt die gegebene Form und Koordinaten so an, dass die Form im Vollbildmodus
        /// angezeigt wird.
        /// </summary>
        /// <param name="f"></param>
        public static void MakeFullscreen(Form f)
        {
            //Proceed only when necessary
            if (IsFullscreen(f))
                return;

            // HWND_TOP (zero) puts the window at the top of the Z order, and SWP_SHOWWINDOW shows
            // it.
            IntPtr HWND_TOP = IntPtr.Zero;
            const uint SWP_SHOWWINDOW = 0x0040;

            IntPtr hWnd = f.Handle;
            // Uses the full bounds of the monitor holding the window, not the working area, so the
            // taskbar is covered too.
            Rectangle rcScreen = Screen.FromHandle(hWnd).Bounds;
            // The border is removed before sizing, because changing the border style can change
            // the bounds; SetWindowPos then sets the final bounds.
            f.FormBorderStyle = FormBorderStyle.None;
            SetWindowPos(hWnd, HWND_TOP, rcScreen.Left, rcScreen.Top, rcScreen.Width, rcScreen.Height, SWP_SHOWWINDOW);
        }

        public static bool IsFullscreen(Form f)
        {
            if (f.FormBorderStyle != FormBorderStyle.None)
            {
                return false;
            }
            // A form counts as fullscreen only when it has no border and its bounds equal the
            // bounds of its screen exactly.
            return f.Bounds.Equals(Screen.FromHandle(f.Handle).Bounds);
        }
    } // class UIUtilities
} // namespace SolneDor.IVS.Utils
