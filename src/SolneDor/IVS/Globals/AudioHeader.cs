using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Header of an audio stream
    /// </summary>
    public class AudioHeader
    {
        /// <summary>
        /// Marker for the beginning of an audio header
        /// </summary>
        public const uint AUDIO_HEADER_BEGIN = (uint)0xA0B0C0D0;
        /// <summary>
        /// set when the header was created from a byte array
        /// </summary>
        [XmlIgnore]
        public bool Initialized;
        /// <summary>
        /// type of audio stream frame
        /// </summary>
        public AUDIO_FRAME_SUB_TYPE AudioType;
        /// <summary>
        /// Entitystring of 'CallerID' entity
        /// </summary>
        public string CallerID;
        /// <summary>
        /// Display Name of Caller Entity
        /// </summary>
        public string CallerDisplayName;
        /// <summary>
        /// Entity ID 'CallerID'
        /// </summary>
        public long CallerEntityID;
        /// <summary>
        /// Entitystring of 'CalleeID' entity
        /// </summary>
        public string CalleeID;
        /// <summary>
        /// Entitydisplayname of 'CalleeID' entity
        /// </summary>
        public string CalleeDisplayName;
        /// <summary>
        /// Entity id of 'CalleeID'
        /// </summary>
        public long CalleeEntityID;
        /// <summary>
        /// local time
        /// </summary>
        public long Time;
        /// <summary>
        /// Default constructor
        /// </summary>
        public AudioHeader()
        {
            // These defaults also make up the fallback header that LoadFromByteArray returns on
            // any failure, with Initialized left false.
            Initialized = false;
            AudioType = AUDIO_FRAME_SUB_TYPE.AVI_GSM_610;
            CallerID = ""; CallerDisplayName = ""; CallerEntityID = 0;
            CalleeID = ""; CalleeDisplayName = ""; CalleeEntityID = 0;
            Time = 0;
        }



        /// <summary>
        /// static deserialize method
        /// </summary>
        /// <param name="xmlData">data as byte array</param>
        /// <returns>AudioHeader</returns>
        public static AudioHeader LoadFromByteArray(byte[] xmlData)
        {
            // Any failure, including null or malformed input, is swallowed and yields a default
            // header. Callers tell success apart only by Initialized.
            try
            {
                Stream input = new MemoryStream(xmlData);

                XmlReaderSettings settings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, the document cannot declare or pull in
                // external entities.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(input, settings);

                XmlSerializer serializer = new XmlSerializer(typeof(AudioHeader));

                AudioHeader returnValue = (AudioHeader)serializer.Deserialize(reader);

                reader.Close();
                input.Close();

                // Initialized is XmlIgnore, so it is never read from the XML and has to be set
                // here after deserializing.
                returnValue.Initialized = true;

                return returnValue;
            }
            catch
            {
                return new AudioHeader();
            }
        }

        /// <summary>
        /// serialization method
        /// </summary>
        /// <returns></returns>
        public byte[] SaveToByteArray()
        {
            try
            {
                MemoryStream output = new MemoryStream(); 

                XmlSerializer serializer = new XmlSerializer(typeof(AudioHeader));

                serializer.Serialize(output, this);
                
                byte[] returnValue = output.ToArray();

                output.Close();

                return returnValue;
            }
            catch
            {
                // On failure a single zero byte is returned, never null or an empty array.
                return new byte[1];
            }
        }
    }
}
