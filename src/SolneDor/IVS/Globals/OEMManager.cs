using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Creates the shared IOEMManager on first use and caches it for the life of the process. A
    /// failed load is not retried, and the resource library is read only once.
    /// </summary>
    public sealed class OEMMangerFactory
    {
        private static IOEMManager _instance = null;

        /// <summary>
        /// Try and initialize the OEMManager based on the existence of OEMResources.
        /// DefaultOEMManager is used to return default values to all members.
        /// </summary>
        public static IOEMManager GetInstance()
        {
            if (_instance == null)
            {
                // Deep logic to initialize it
                OEMManager mgr = new OEMManager();
                Error result = mgr.Init();
                // Init returns OK only when at least one resource entry was read. Any other result
                // falls back to defaults that return empty values, null or -1.
                if (result == Error.OK)
                {
                    _instance = mgr;
                }
                else
                {
                    _instance = new DefaultOEMManager();
                }
            }

            return _instance;
        }

    }

    /// <summary>
    /// This is the singleton that is returned if we don't have a special OEM version of the SolneDor
    /// OperatingClient.  Any time a program interacts with the OEM singleton, it should be able to run correctly
    /// on the default version of the operating client.  The best approach when programming the GUI
    /// is to only display a particular graphic if a call to OEMMangerFactory.GetInstance().BackgroundImage
    /// is not null.  </summary>
    internal class DefaultOEMManager : IOEMManager
    {
        private const string _class = "OEMManager";

        virtual protected string getName()
        {
            return _class;
        }

        internal DefaultOEMManager()
        {
        }


        public virtual string ProgramName
        {
            get
            {
                return String.Empty;
            }
        }

        public virtual Image BackgroundImage
        {
            get
            {
                return null;
            }
        }

        public virtual Icon ProgramIcon
        {
            get
            {
                return null;
            }
        }

        public virtual Image StartupScreen
        {
            get
            {
                return null;
            }
        }

        public virtual Image StartupScreenProgress
        {
            get
            {
                return null;
            }
        }

        public virtual int NumberOfAllowedVideoSources
        {
            get
            {
                // -1 is also what OEMManager returns when no camera count is configured.
                return -1;
            }
        }

        public virtual List<String> AllowedManufacturers
        {
            get
            {
                // A new empty list is returned on each call, so callers may change it.
                return new List<String>();
            }
        }

        public virtual bool IsDALVITROVersion
        {
            get
            {
                return false;
            }
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// This is the singleton that allows the factory to wrap OEM calling behind some capable
    /// fascade methods
    /// </summary>
    internal class OEMManager : IOEMManager
    {
        private const string _class = "OEMManager";

        virtual protected string getName()
        {
            return _class;
        }
        /// <summary>
        /// Searched for in the bin folder under the application directory, then the application
        /// directory, then its parent; the first match wins.
        /// </summary>
        private String CustomResourcesFile = "OEMResources.dll";
        /// <summary>
        /// The assembly that is
        /// </summary>
        private Assembly asm;
        private Dictionary<String, Object> ResourceCollection = new Dictionary<string, object>();

        internal OEMManager()
        {
        }
        /// <summary>
        /// Converts the resource collection into a dictionary
        /// </summary>
        private Error InitResourceCollection()
        {
            string strMethodName = "[" + getName() + ".InitResourceCollection]";
            Error e = new Error(ErrorCode.Unknown);

            List<string> l = new List<string>();

            // Each path is added in its own try, so a failure resolving one path does not drop the
            // others.
            try
            {
                l.Add(System.IO.Path.Combine(Utilities.ApplicationDirectoryName, "bin"));

            }
            catch (Exception ex) { }

            try
            {
                l.Add(Utilities.ApplicationDirectoryName);

            }
            catch (Exception ex) { }
            try
            {
                l.Add(Utilities.ApplicationDirectory.Parent.FullName);
            }
            catch (Exception ex) { }
            string[] SearchPaths = l.ToArray();

            string dllLocation = null;
            for (int i = 0; i < SearchPaths.Length; i++)
            {
                // Check each search path for the assembly
                dllLocation = System.IO.Path.Combine(SearchPaths[i], this.CustomResourcesFile);
                try
                {
                    if (System.IO.File.Exists(dllLocation) == true)
                        break;
                }
                catch (Exception ex) { _log.Warn("[OEMManager.InitResourceCollection] Checking " + dllLocation, ex); }

                // Cleared so that a miss on the last path leaves dllLocation null.
                dllLocation = null;
                
            }

            if (dllLocation != null)
            {
                try
                {
                    this.asm = System.Reflection.Assembly.LoadFile(dllLocation);

                    // The embedded resource name must match exactly. Its ResX content is read as
                    // key/value pairs.
                    Stream st = this.asm.GetManifestResourceStream("UserResources.resx");
                    using (ResXResourceReader rsxr = new ResXResourceReader(st))
                    {
                        foreach (DictionaryEntry d in rsxr)
                        {
                            // Add throws on a duplicate key, and the catch below then stops
                            // reading. The result stays OK if an earlier entry was already added.
                            this.ResourceCollection.Add(d.Key.ToString(), d.Value);

                            if (this.ResourceCollection.Count > 0)
                            {
                                e = Error.OK;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Warn("[OEMManager.InitResourceCollection] Working with "+dllLocation, ex);
                }
            }        

            return e;
        }


        /// <summary>
        /// Returns the Image resource.  Why not a bitmap?  Because when we're
        /// asking for ProgramIcon it won't be a bitmap or a small series of bitmaps.
        /// </summary>
        public Object ImageResource(String ResourceName)
        {
            Object s = null;
            Object o = new Object();
            // A missing name yields null.
            if (this.ResourceCollection.TryGetValue(ResourceName, out o) == true)
            {
                s = o;
            }
            return s;
        }

        /// <summary>
        /// Cast to a strin
        /// </summary>
        public String StringResource(String ResourceName)
        {
            String s = String.Empty;
            Object o = new Object();
            if (this.ResourceCollection.TryGetValue(ResourceName, out o) == true)
            {
                // A missing name yields an empty string. The cast throws if the stored value is
                // not a string.
                s = (String)o;
            }
            return s;
        }

        /// <summary>
        /// Returns a color.  Notice that it handles the Endian change required.
        /// </summary>
        public Color ColorResource(String ResourceName)
        {
            String s = StringResource(ResourceName);
            Color c = Color.Empty;

            if (s != null && (String.Empty.Equals(s) == false))
            {
                Int32 si = 0;
                if (Int32.TryParse(s, out si) == true)
                {
                    // The stored number is in BGR order and alpha is dropped. Example: "255" gives
                    // B=255 here, and the swap below turns it into pure red.
                    c = Color.FromArgb(si);
                    // Flip the color for .NET stupidity
                    c = Color.FromArgb(c.B, c.G, c.R);
                }
            }
            return c;
        }
        /// <summary>
        /// Allow Resources to be initialized.  If resources don't exist just wing it
        /// with the Default OEM Manager.
        /// </summary>
        public Error Init()
        {
            Error e = Error.OK;
            try
            {
                //Try to generate the settings
                e = InitResourceCollection();
            }
            catch (Exception ex)
            {
                // If there's a crash, don't worry about only defaults.
                _log.Warn("[OEMManager.Init]", ex);
            }
            return e;
        }

        /// <summary>
        /// Return the name of the custom program name
        /// </summary>
        public String ProgramName
        {
            get
            {
                // Resource keys follow the designer naming pattern "Form$this.Property".
                return StringResource("MainForm$this.Text");
            }
        }

        /// <summary>
        /// Large background
        /// </summary>
        public Image BackgroundImage
        {
            get
            {
                return (Image)ImageResource("images11001.jpg");
            }
        }

        /// <summary>
        /// Image of the dialog form
        /// </summary>
        public Icon ProgramIcon
        {
            get
            {
                Object image = ImageResource("DefaultForm$this.Icon");
                Icon ico = null;

                if(image != null)
                {
                    // The type match is exact. A Bitmap is converted through an icon handle, and
                    // any other image type yields null.
                    if (image.GetType().Equals(typeof(Bitmap)))
                    {
                        Bitmap bmp = new Bitmap((Image)image);
                        IntPtr handle = bmp.GetHicon();
                        ico = Icon.FromHandle(handle);
                    }

                    if (image.GetType().Equals(typeof(Icon)))
                    {
                        ico = (Icon)image;
                    }
                }
                return ico;
            }
        }

        public Image StartupScreen
        {
            get
            {
                return (Image)ImageResource("StartupScreen$this.BackgroundImage");
            }
        }
        public Image StartupScreenProgress
        {
            get
            {
                return (Image)ImageResource("StartupScreenpictureBox1.Image");
            }
        }

        /// <summary>
        /// Set if the customer designates the number of cameras we can configure.
        /// Generally used for security reasons.
        /// </summary>
        public int NumberOfAllowedVideoSources
        {
            get
            {
                // A missing or unparsable value yields -1, the same as DefaultOEMManager.
                String s = StringResource("NumberOfCameras");
                int i = 0;

                if (Int32.TryParse(s, out i) == true)
                {
                    return i;
                }

                return -1;
            }
        }

        /// <summary>
        /// internal use only, used to iterate through the manufacturer
        /// list.
        /// </summary>
        int NumberOfAllowedManufacturers
        {
            get
            {
                string s = StringResource("NumberOfVendors");
                int i = 0;

                if (Int32.TryParse(s, out i) == true)
                {
                    return i;
                }

                return -1;
            }
        }

        /// <summary>
        /// The set containing the allowed manufacturers.
        /// </summary>
        public List<String> AllowedManufacturers
        {
            get
            {
                List<String> v = new List<string>();
                int numberOfAllowedManufacturers = NumberOfAllowedManufacturers;
                // A count of 0 or -1 gives an empty list. Missing vendor entries are added as
                // empty strings.
                for (int i = 0; i < numberOfAllowedManufacturers; i++)
                {
                    v.Add(StringResource(String.Format("Vendor_{0,000}", i)));
                }
                return v;
            }
        }

        public bool IsDALVITROVersion
        {
            get
            {
                string detectType = StringResource("ExpertSettings");
                // The match is ordinal and case sensitive, so only the exact text counts.
                return String.Equals(detectType, "DALVITRO", StringComparison.Ordinal);
            }
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    }
}
