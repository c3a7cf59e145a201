/*
 * Reads and writes one object of type T as an XML file named by FileName, using an XmlSerializer
 * built once per instance. Callers set FileName, and optionally ShortFormat, before calling
 * LoadFromFile or StoreToFile. Both methods read the same ShortFormat flag, so a file must be read
 * back in the format it was written in. In short format the file holds only the root element's
 * inner XML, and the header and footer built in the constructor restore the declaration and root
 * element on load. Errors inside a read are logged and turn into a default T rather than an
 * exception.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using System.Reflection;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// The new() constraint lets LoadFromFile hand back a fresh T when reading fails.
    /// </summary>
    public class ConfigurationUtils<T>
        where T : new ()
    {
        public ConfigurationUtils()
        {
            serializer = new XmlSerializer(typeof(T));
            // For a T named Settings, the header is the XML declaration followed by an opening
            // Settings tag carrying the xsi and xsd namespace declarations, and the footer is the
            // closing Settings tag; together they match the outer shell XmlSerializer writes
            // around the root element.
            _header = String.Format(_headerFormat, typeof(T).Name);
            _footer = String.Format(_footerFormat, typeof(T).Name);
            _headerBytes = Utilities.StringToByteArrayUTF8(_header);
            _footerBytes = Utilities.StringToByteArrayUTF8(_footer);
        }

        private const string _headerFormat = "<?xml version=\"1.0\"?><{0} xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">";
        private const string _footerFormat = "</{0}>";

        private XmlSerializer serializer;

        private string _header;
        private byte[] _headerBytes;

        private string _footer;
        private byte[] _footerBytes;
        
        /// <summary>
        /// Must be set before FileChangeDate, LoadFromFile or StoreToFile, since each passes it to
        /// a FileInfo, which throws on null; in LoadFromFile that happens before the try block.
        /// </summary>
        public string FileName = null;

        /// <summary>
        /// When true, a file holds only the root element's inner XML: StoreToFile strips the outer
        /// element and LoadFromFile wraps the bytes in _headerBytes and _footerBytes.
        /// </summary>
        public bool ShortFormat = false;

        /// <summary>
        /// Gets change date for specified filename.
        /// </summary>
        /// <returns>Last Write Date or DateTime.Min if not found.</returns>
        public DateTime FileChangeDate
        {
            get
            {
                FileInfo fi = new FileInfo(FileName);

                // A missing file reports DateTime.MinValue, which compares older than any real
                // write time.
                if (!fi.Exists)
                    return DateTime.MinValue;

                return fi.LastWriteTime;
            }
        }

        /// <summary>
        /// Reads configuration file with given name (T0026)
        /// </summary>
        public T LoadFromFile()
        {
            return LoadFromFile(String.Empty);
        }

        /// <summary>
        /// A non-empty className is searched for in the whole file text, and every occurrence, not
        /// only element names, is replaced with T's name before deserializing. For example, a file
        /// rooted at OldSettings, loaded with className "OldSettings" into a T named Settings, is
        /// read as a Settings root. className is ignored in short format.
        /// </summary>
        public T LoadFromFile(String className)
        {
            string strMethodName = "[ConfigurationUtils.LoadFromFile]";

            FileInfo fi = new FileInfo(FileName);

            Stream st = null;
            try
            {
                if (ShortFormat)
                {  // used by legacy interface enabling access to real type by simple string conversion. similar to legacy implementation which stored xml serializer output in flash
                    byte[] data = File.ReadAllBytes(FileName);

                    st = new MemoryStream();
                    st.Write(_headerBytes, 0, _headerBytes.Length);
                    st.Write(data, 0, data.Length);
                    st.Write(_footerBytes, 0, _footerBytes.Length);
                    st.Flush();
                    // Rewinds the assembled stream so the serializer starts reading at the header.
                    st.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    if (String.IsNullOrEmpty(className) == true)
                    {
                        st = fi.OpenRead();
                    }
                    else
                    {
                        String fileData = File.ReadAllText(FileName);
                        fileData = fileData.Replace(className, typeof(T).Name);
                        st = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(fileData));
                    }
                }
                T ret = (T)serializer.Deserialize(st);
                _log.Debug(strMethodName + " No Error");
                return ret;
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot deserialize Configuration", e);

                //this gets around the "'T' cannot be catched because it could be null"
                //.Net compiler warning, without having to suppress a warning 
                if (default(T) != null)
                {
                    return default(T);
                }
                else
                {
                    return new T();
                }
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
        /// <summary>
        /// Writes configuration file with given name (T0026)
        /// </summary>
        public bool StoreToFile(T obj)
        {
            string strMethodName = "[ConfigurationUtils.StoreToFile]";

            FileInfo fi = null;
            try
            {
                fi = new FileInfo(FileName);
                // OpenWrite does not truncate an existing file, so the file is deleted first so
                // that a shorter new document leaves no old bytes at the end. Delete does nothing
                // when the file is missing; a failure here returns false with the old file
                // untouched.
                fi.Delete();
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot delete exisiting file {1}", e);
                return false;
            }

            Stream st = null;
            try
            {
                // From here on the old file is already gone, so a serialize error leaves a new,
                // possibly partial file behind and returns false.
                st = fi.OpenWrite();
                if (ShortFormat)
                {
                    StringWriter sw = new StringWriter();
                    serializer.Serialize(sw, obj);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sw.ToString());
                    // The root's InnerXml drops the XML declaration and the root element with its
                    // namespace attributes, which are the parts LoadFromFile adds back from the
                    // header and footer.
                    byte[] data = Encoding.UTF8.GetBytes(doc.DocumentElement.InnerXml);
                    st.Write(data, 0, data.Length);
                }
                else
                    serializer.Serialize(st, obj);
            }
            catch (Exception e)
            {
                _log.Error(strMethodName + " Cannot serialize Configuration {2}", e);
                return false;
            }
            finally
            {
                if (st != null)
                {
                    st.Close();
                    st = null;
                }
            }
            return true;
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
