using System;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using log4net;
using SolneDor.IVS;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Base for settings classes stored as XML in the local application data folder. Subclasses
    /// override getFileName and createDefault.
    /// </summary>
    public class AbstractConfiguration
    {
        private const string _class = "AbstractConfiguration";

        virtual protected string getName()
        {
            return _class;
        }

        public static AbstractConfiguration Instance = new AbstractConfiguration();

        /// <summary>
        /// Basic programs have a default constructor
        /// </summary>
        protected AbstractConfiguration()
        {
        }

        /// <summary>
        /// Protected method to create a default, most subclassesf will provide a default,
        /// but it's still protected to prevent users from invoking the Default() construction
        /// was preform new + Load()
        /// </summary>
        protected virtual AbstractConfiguration createDefault()
        {
            return new AbstractConfiguration();
        }
        
        /// <summary>
        /// Returns a neutral filename... something that will never happen
        /// </summary>
        protected virtual string getFileName()
        {
            return "SolneDor.Default.File.xml";
        }

        /// <summary>
        /// Each access creates the folder if it is missing. The result always ends in a backslash,
        /// for example "…\SolneDor 5\conf\", so a file name can be appended directly.
        /// </summary>
        [XmlIgnore]
        protected virtual string LocalAppData
        {
            get
            {
                string s = "";
                s = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                s += (s.EndsWith("\\")?"":"\\");
                s += "SolneDor 5\\conf";
                DirectoryInfo di = new DirectoryInfo(s);
                if (di.Exists == false)
                {
                    di.Create();
                }
                s = di.FullName;
                s += (s.EndsWith("\\") ? "" : "\\");
                return s;
            }
        }

        /// <summary>
        /// Returns the path to configs
        /// If you change this, also make sure to change it in the Install and Base Core/Worker Settings.cs implementation
        /// </summary>
        [XmlIgnore]
        protected virtual string Path
        {
            get
            {
                return LocalAppData+getFileName();
            }
        }

        /// <summary>
        /// Loads a new version of the object instance from config, no extra for
        /// localized version (subclasses can do this). If load() fails to read
        /// then createDefault() is called to return a default version of the
        /// object.
        /// </summary>
        public virtual AbstractConfiguration Load()
        {
            // Load(name) gives null for a missing or unreadable file, and createDefault replaces
            // it.
            AbstractConfiguration obj = Load(Path);
            if (obj == null)
            {
                obj = createDefault();
            }
            return obj;
        }

        /// <summary>
        /// Load an instance from a specific file.  
        /// </summary>
        public virtual AbstractConfiguration Load(String name)
        {   
            string strMethodName = "[" + getName() + ".Load]";
            _log.Info(strMethodName + " Deserialize from file " + name);

            FileInfo fi = new FileInfo(name);

            Stream st = null;
            AbstractConfiguration ret = null;
            try
            {
                st = fi.OpenRead();
                // The serializer is built for the runtime type, so subclass fields are read and
                // written. The file's root element must match that type.
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                ret = (AbstractConfiguration)serializer.Deserialize(st);
                _log.Debug(strMethodName + " No Error");
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot deserialize Configuration", e);
                ret = null;
            }
            finally
            {
                if (st != null)
                {
                    st.Close();
                    st = null;
                }
            }
            // Returns null on any failure, including a missing file.
            return ret;
        }

        public void Store()
        {
            Store(Path);
        }
        public void Store(String name)
        {
            string strMethodName = "[" + getName() + ".Store]";
            _log.Info(strMethodName + " Serialize to file " + name);

            FileInfo fi = null;
            byte[] data = null;
            try
            {
                fi = new FileInfo(name);
                MemoryStream ms = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(ms, this);
                data = ms.ToArray();
                // Removing the old file first stops OpenWrite from leaving old bytes past the new
                // end.
                fi.Delete();
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot deserialize Configuration {1}", e);
                // A failed serialize or delete abandons the store and leaves the old file in place.
                return;
            }

            Stream st = null;
            try
            {
                st = fi.OpenWrite();
                st.Write(data, 0, data.Length);
                _log.Debug(strMethodName + " No Error");
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot deserialize Configuration {2}", e);
                throw;
            }
            finally
            {
                if (st != null)
                {
                    st.Close();
                    st = null;
                }
            }
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
