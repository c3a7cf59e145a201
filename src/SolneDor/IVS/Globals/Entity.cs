using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;

using log4net;

namespace SolneDor.IVS.Globals
{
    public class Entity : IEntity
    {
        #region constants

        private const string _class = "Entity";

        public const int GObjectCount = 7;

        #endregion //- constants -

        #region statics

        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This is the TypeHierarchy with hard coded values.
        /// There global method SetTypeHierarchy to overwrite this hirarchy.
        /// </summary>
        private static GenericTree<EntityType> _typeHierarchy = null;

        /// <summary>
        /// Contains the mapping of entitytypes to the belonging classes.
        /// They should be childs of the entity class!
        /// </summary>
        private static Dictionary<EntityType, Type> _typeMapping = null;

        /// <summary>
        /// Those object types have a solnedor_bsw_entities entry but no solnedor_bsw_xxx entry
        /// because these types are "placeholder" for the ui
        /// </summary>
        private static List<EntityType> _typesWithoutEntities = null;

        static Entity()
        {
            // Some of these placeholder types (202, 205) also have a class in _typeMapping.
            _typesWithoutEntities = new List<EntityType>(
                new EntityType[]{(EntityType)30, (EntityType)204, (EntityType)202, 
                (EntityType)205, (EntityType)206, (EntityType)10, (EntityType)102, 
                (EntityType)101, (EntityType)103});
            // Add throws on a duplicate key, so each EntityType may appear only once here. Several
            // keys may map to the same class.
            _typeMapping = new Dictionary<EntityType, Type>();
            _typeMapping.Add((EntityType)0, typeof(Entity));
            _typeMapping.Add((EntityType)104, typeof(MultimediaDatabase));
            _typeMapping.Add((EntityType)105, typeof(CameraManagement));
            _typeMapping.Add((EntityType)107, typeof(RuntimeVideoAnalysis));
            _typeMapping.Add((EntityType)108, typeof(RuntimeCCR));
            _typeMapping.Add((EntityType)109, typeof(RuntimeTranscondingGateway));
            _typeMapping.Add((EntityType)110, typeof(RuntimeLPR));
            _typeMapping.Add((EntityType)114, typeof(RuntimeSMD));
            _typeMapping.Add((EntityType)111, typeof(RuntimeSSA));
            _typeMapping.Add((EntityType)200, typeof(VideoServerEntity));
            _typeMapping.Add((EntityType)201, typeof(EntityManager));
            _typeMapping.Add((EntityType)203, typeof(EventManager));
            _typeMapping.Add((EntityType)202, typeof(AuthorizationManager));
            _typeMapping.Add((EntityType)205, typeof(AlarmManager));
            _typeMapping.Add((EntityType)207, typeof(CITManager));
            _typeMapping.Add((EntityType)208, typeof(POSManager));
            _typeMapping.Add((EntityType)209, typeof(ATMManager));
            _typeMapping.Add((EntityType)233, typeof(AVExportService));
            _typeMapping.Add((EntityType)210, typeof(VideoSourceEntity));
            _typeMapping.Add((EntityType)220, typeof(SPSEntity));
            _typeMapping.Add((EntityType)230, typeof(GNDEntity));
            _typeMapping.Add((EntityType)231, typeof(TDSIDevice));
            _typeMapping.Add((EntityType)236, typeof(SiPassDevice));
            _typeMapping.Add((EntityType)234, typeof(SPCDevice));
            _typeMapping.Add((EntityType)235, typeof(ATSDevice));
            _typeMapping.Add((EntityType)232, typeof(SchneiderDevice));
            _typeMapping.Add((EntityType)240, typeof(AudioServerEntity));
            _typeMapping.Add((EntityType)250, typeof(AudioSourceEntity));
            _typeMapping.Add((EntityType)260, typeof(CountingMachine));
            _typeMapping.Add((EntityType)2700, typeof(LPRLane));
            _typeMapping.Add((EntityType)2701, typeof(PointOfSale));
            _typeMapping.Add((EntityType)2702, typeof(AutomaticTellingMachine));
            _typeMapping.Add((EntityType)2703, typeof(VideoAnalysis));
            _typeMapping.Add((EntityType)270300, typeof(VideoAnalysis_OV_Channel));
            _typeMapping.Add((EntityType)270302, typeof(VideoAnalysis_OV_Channel));
            _typeMapping.Add((EntityType)270303, typeof(VideoAnalysis_OV_Channel));
            _typeMapping.Add((EntityType)270304, typeof(VideoAnalysis_OV_Channel));
            _typeMapping.Add((EntityType)270305, typeof(VideoAnalysis_OV_Channel));
            _typeMapping.Add((EntityType)270700, typeof(VideoAnalysisMotionDetectionChannel));
            _typeMapping.Add((EntityType)270500, typeof(TransCodingGatewayChannelSolneDorEntity));
            _typeMapping.Add((EntityType)2704, typeof(CCRLane));
            _typeMapping.Add((EntityType)27, typeof(Button));
            _typeMapping.Add((EntityType)28, typeof(VideoClassifications));
            _typeMapping.Add((EntityType)9931, typeof(PresetPositionEntity));
            _typeMapping.Add((EntityType)40, typeof(Profile));
            _typeMapping.Add((EntityType)51, typeof(ThirdParty));
            _typeMapping.Add((EntityType)55, typeof(Calendar));
            _typeMapping.Add((EntityType)60, typeof(WeeklyTimeRange));
            _typeMapping.Add((EntityType)65, typeof(GridLayerEntity));
            _typeMapping.Add((EntityType)871, typeof(VideowallScreenModuleEntity));
            _typeMapping.Add((EntityType)70, typeof(Alarm));
            _typeMapping.Add((EntityType)72, typeof(PatrolEntity));
            _typeMapping.Add((EntityType)74, typeof(WebPage));
            _typeMapping.Add((EntityType)75, typeof(LayoutEntity));
            _typeMapping.Add((EntityType)751, typeof(VideowallScreenLayoutEntity));
            _typeMapping.Add((EntityType)761, typeof(ServerInfo));
            _typeMapping.Add((EntityType)762, typeof(EMailList));
            _typeMapping.Add((EntityType)763, typeof(UserEMailList));
            _typeMapping.Add((EntityType)771, typeof(SNMPServerInfo));
            _typeMapping.Add((EntityType)78, typeof(NatList));
            _typeMapping.Add((EntityType)791, typeof(EbuesServerInfo));
            _typeMapping.Add((EntityType)811, typeof(AlarmWatchdogServerInfo));
            _typeMapping.Add((EntityType)85, typeof(ArchiveLayerEntity));
            _typeMapping.Add((EntityType)87, typeof(VideowallScreenEntity));
            _typeMapping.Add((EntityType)86, typeof(BarcoScreenScrapingEntity));
            _typeMapping.Add((EntityType)95, typeof(Backup));
            _typeMapping.Add((EntityType)73, typeof(TourEntity));
            _typeMapping.Add((EntityType)98, typeof(Trigger));
            _typeMapping.Add((EntityType)9801, typeof(DigitalInputHigh));
            _typeMapping.Add((EntityType)9802, typeof(DigitalInputLow));
            _typeMapping.Add((EntityType)9803, typeof(TCPInput));
            _typeMapping.Add((EntityType)9804, typeof(SPSInputOn));
            _typeMapping.Add((EntityType)9805, typeof(SPSInputOff));
            _typeMapping.Add((EntityType)9806, typeof(GNDInput));
            _typeMapping.Add((EntityType)9807, typeof(MotionDetectionInput));
            _typeMapping.Add((EntityType)9814, typeof(Trigger));
            _typeMapping.Add((EntityType)9808, typeof(HWMotionDetectionInput));
            _typeMapping.Add((EntityType)9881, typeof(TDSITrigger));
            _typeMapping.Add((EntityType)9886, typeof(SiPassTrigger));
            _typeMapping.Add((EntityType)9891, typeof(SchneiderIntercomTrigger));
            _typeMapping.Add((EntityType)9809, typeof(Tampering));
            _typeMapping.Add((EntityType)9810, typeof(VideoLoss));
            _typeMapping.Add((EntityType)9815, typeof(SPCAreaActiveTrigger));
            _typeMapping.Add((EntityType)9816, typeof(SPCAreaInactiveTrigger));
            _typeMapping.Add((EntityType)9885, typeof(SPCEventTrigger));
            _typeMapping.Add((EntityType)9852, typeof(ATSEventTrigger));
            _typeMapping.Add((EntityType)99, typeof(Action));
            _typeMapping.Add((EntityType)9911, typeof(DigitalOutputHigh));
            _typeMapping.Add((EntityType)9912, typeof(DigitalOutputLow));
            _typeMapping.Add((EntityType)9913, typeof(SerialOutput));
            _typeMapping.Add((EntityType)9921, typeof(SPSOutputOn));
            _typeMapping.Add((EntityType)9922, typeof(SPSOutputOff));
            _typeMapping.Add((EntityType)9941, typeof(Email));
            _typeMapping.Add((EntityType)9951, typeof(GNDOutput));
            _typeMapping.Add((EntityType)80, typeof(License));
            _typeMapping.Add((EntityType)209800, typeof(ArchiveLayerEntity));
            _typeMapping.Add((EntityType)96, typeof(ImageBackup));
            _typeMapping.Add((EntityType)29, typeof(LicensePlateGroup));
            _typeMapping.Add((EntityType)45, typeof(BlobEntityRelation));
            _typeMapping.Add((EntityType)46, typeof(MobileCamStatusEntity));
            _typeMapping.Add((EntityType)651, typeof(VideowallLayerEntity));
        }

        #endregion //- statics -

        #region members

        private long _id;
        private string _name;
        protected EntityType _type;
        private long _mediaID;
        private bool _enabled;
        private int _status;
        public string Version;

        private IEntity _parent;

        #endregion

        protected virtual string getName()
        {
            return "Entity<" + Name + "/" + ID + ">";
        }

        #region constructors

        // Must have for serialization -------------------
        public Entity()
            : this(-1, "undefined")
        { }

        // used for local list -----------
        public Entity(long id, string name)
            : this(id, name, (EntityType)(-1), -1)
        { }

        // ------------ ctors for inheritance ------------

        // used for local list -----------
        private List<IEntity> _children = new List<IEntity>();
        /// <summary>
        /// The children list is created by its field initializer, so every constructor starts with
        /// an empty list.
        /// </summary>
        public Entity(long id, string name, EntityType type, long mediaID)
        {
            _id = id;
            _name = name;
            _type = type;
            _mediaID = mediaID;
            _enabled = true;
            _status = 0;
        }

        // used for local list -----------
        // a deep copy is made along all children -----
        public Entity(IEntity master): this(master.ID, master.Name, master.Type, master.MediaID)
        {
            InstallationID = master.InstallationID;
            Enabled = master.Enabled;
            Status = master.Status;
            foreach (IEntity child in master.Children)
            {
                AddChild(new Entity(child));
            }
        }

        #endregion //- constructors -

        // SERIALIZING -----------------------------------

        /// <summary>
        /// Method will be called before XMLserialization
        /// Overwrite in child if needed.
        /// </summary>
        protected virtual void beforeSerialize() { }
        /// <summary>
        /// Method will be called after XMLserialization
        /// Overwrite in child if needed.
        /// </summary>
        protected virtual void afterDeserialize() { }

        /// <summary>
        /// Serializes this entity into a byte array.
        /// The support type mechanism is left out deliberatly,
        /// because we want to support backward compatibility to old clients
        /// with new configurations. This should work but does not make always 
        /// sense. (e.g. download a new client on a new system but server and DB still old)
        /// But for backward compatibility ts should be a save solution.
        /// </summary>
        [XmlIgnore]
        public byte[] Cnf
        {
            get
            {
                // If serialization fails, this returns null and logs the error instead of
                // throwing. A failure inside beforeSerialize only logs a warning, and
                // serialization goes ahead.
                string functionname = "[" + getName() + ".Cnf.get]";

                try
                {
                    beforeSerialize();
                }
                catch (Exception e)
                {
                    _log.Warn(functionname + " Exception in beforeSerialize", e);
                }

                byte[] data = null;
                MemoryStream mStr = null;
                try
                {
                    // The serializer is built from the runtime type, so subclass fields are
                    // written with a root element named after the subclass.
                    XmlSerializer ser = new XmlSerializer(this.GetType());
                    mStr = new MemoryStream();
                    ser.Serialize(mStr, this);
                    data = mStr.ToArray();
                }
                catch (Exception exc)
                {
                    _log.Error(functionname + " Cannot serialize", exc);
                }
                finally
                {
                    if (mStr != null)
                    {
                        mStr.Close();
                        mStr = null;
                    }
                }
                return data;
            }
        }
        

        /// <summary>
        /// This method deserializes an anonymous byte string as an entity.
        /// Because there should be no entity for appMngr and DAL here is
        /// no dependency to the entities root, users and groups!!!
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="mediaID"></param>
        /// <param name="enabled">enabled flag</param>
        /// <param name="data"></param>
        /// <param name="createSubclass">If true the given type is used to determine which child its expects in the data string. This should be used by all clients.
        /// The flag mustn't be used by backend components because they don't use overloaded classes.</param>
        /// <returns></returns>
        public static IEntity Deserialize(long id, string name, EntityType type, long mediaID, bool enabled, int status, byte[] data, bool createSubclass)
        {
            string functionName = "[Entity.Deserialize]";
            MemoryStream mStr = null;
            Entity hResult = null;

            if (createSubclass)
            {
                // If no mapping class could be found for the desired type then entity will be used
                Type entityClass = GetType(type);
                // Empty or null data, or a type with no mapped class anywhere up the hierarchy,
                // skips XML parsing. If a class was found, a default instance of it is built below
                // instead.
                if (data != null && data.Length > 0 && entityClass != null)
                {
                    try
                    {
                        // Create stream with bytes read by the JNI
                        // And read the bytes with an XML Serializer
                        mStr = new MemoryStream(data);
                        XmlSerializer ser = new XmlSerializer(entityClass);
                        hResult = ser.Deserialize(mStr) as Entity;
                    }
                    catch (Exception exc)
                    {
                        _log.Info(functionName + " Cannot deserialize: " + exc.Message);
                        var orig = Utilities.ByteArrayToStringUTF8(data); 
                        _log.Debug(functionName + orig);

                        // Old data may hold an older root element name, so the second attempt
                        // renames those roots before parsing again. A <Entity> root becomes the
                        // mapped class name, and the two recording roots become <Action>. Only
                        // opening tags that carry an xmlns: attribute are renamed, but every
                        // </Entity> closing tag is replaced.
                        var converted = orig.Replace("<AlertRecordingStart xmlns:", "<Action xmlns:");
                        converted = converted.Replace("<AlertRecordingStop xmlns:", "<Action xmlns:");
                        converted = converted.Replace("<Entity xmlns:", "<" + entityClass.Name + " xmlns:");
                        converted = converted.Replace("</Entity>", "</" + entityClass.Name + ">");
                        try
                        {
                            mStr.Close();
                            mStr = new MemoryStream(Utilities.StringToByteArrayUTF8(converted));
                            XmlSerializer ser = new XmlSerializer(entityClass);
                            hResult = ser.Deserialize(mStr) as Entity;                            
                        }
                        catch(Exception exc2)
                        {
                            var errorLength = converted.Length;
                            if (errorLength > 32)
                            {
                                errorLength = 32;
                            }
                            _log.ErrorFormat("{0} Exception deserializing {1} to {2}", functionName, type, entityClass);
                            _log.ErrorFormat("{0} Begin of xml: {1}", functionName, converted.Substring(0, errorLength));
                            _log.ErrorFormat("{0} Message: {1}", functionName, exc2.Message);
                            _log.Info(functionName + " " + converted);
                            hResult = null;
                        }
                    }
                    finally
                    {
                        if (mStr != null)
                        {
                            mStr.Close();
                            mStr = null;
                        }
                    }
                } //- end if data != null and length > 0 -
                // This is reached when both parsing attempts fail or there was no data. The mapped
                // class then needs a public parameterless constructor; if it has none, the plain
                // Entity below is used.
                if (hResult == null && entityClass != null)
                {
                    try
                    {
                        var ctor = entityClass.GetConstructor(new Type[0]);
                        var obj= ctor.Invoke(new Type[0]);
                        hResult = obj as Entity;
                    }
                    catch(Exception exc)
                    {
                        _log.Warn(functionName + " Problems invoking construcotr for " + entityClass, exc);
                    }
                }
            }
            if (hResult == null)
            {
                hResult = new Entity();
            }
            // The columns passed in always win over anything stored in the XML, because those
            // properties are [XmlIgnore] and are set only here.
            hResult.ID = id;
            hResult.Name = name;
            hResult.Type = type;
            hResult.MediaID = mediaID;
            hResult.Enabled = enabled;
            hResult.Status = status;
            try
            {
                hResult.afterDeserialize();
            }
            catch (Exception e)
            {
                _log.Warn(functionName + " Exception in afterDeserialize [ " + hResult + " ]", e);
            }

            //there is a problem in beta1.0.1.2 that privacy masks are duoubled on first startup of installation
            //so first check if list contains privacy masks then check if two of them are identical, taking in account float rendundancy
            try
            {
                // Duplicate neighbouring privacy masks are merged on load. The list must hold at
                // least two masks for a pair to exist.
                if (hResult is VideoSourceEntity && (hResult as VideoSourceEntity).PrivacyMasks != null && (hResult as VideoSourceEntity).PrivacyMasks.Count > 1)
                {
                    CleanPrivacyMasks((hResult as VideoSourceEntity).PrivacyMasks);
                }
            }
            catch (Exception exc)
            {
                _log.Error("Error, Cleaning Privacy Masks", exc);
            }

            try
            {
                // Stored types 211200 and 211208 are moved to the newer dewarping settings, but
                // only while dewarping is still disabled. Once enabled, the values set by a user
                // are never overwritten on a later load.
                if ((long)hResult.Type == 211200 || (long)hResult.Type == 211208)
                {
                    if (hResult is VideoSourceEntity && !(hResult as VideoSourceEntity).Dewarping.Enabled)
                    {
                        //update the old grandeye fisheye mappings
                        (hResult as VideoSourceEntity).Dewarping.Manufacturer = "Grandeye";
                        (hResult as VideoSourceEntity).Dewarping.Enabled = true;
                        (hResult as VideoSourceEntity).Dewarping.DewarpingOrientation = DewarpingOrientation.GrandEye_Ceiling;
                        (hResult as VideoSourceEntity).Dewarping.DewarpingType = DewarpingType.GrandEyeVCam;
                        
                    }
                }
            }
            catch(Exception exc)
            {
                _log.Error("Error while trying to change old GRandeye fisheye to new dewarping", exc);
            }
            return hResult;
        }

        private static void  CleanPrivacyMasks(List<VsPrivacyMask> list)
        {
            int i = 0;
            // Only neighbouring masks are compared, so duplicates that are not next to each other
            // stay. After a merge, i does not move, so a run such as A,A,A collapses into one
            // mask.
            while (i < list.Count - 1)
            {
                if (ComparePrivacyMasks(list[i], list[i + 1]))
                {
                    list[i] = combinePrivacyTimeSpan(list[i], list[i + 1]);
                    list.RemoveAt(i + 1);
                }            
                else
                {
                    ++i;
                }
            }
        }

 
        /// <summary>
        /// The first mask is changed in place and kept, and its valid window grows to cover both.
        /// For example, 10..20 and 15..30 become 10..30.
        /// </summary>
        private static VsPrivacyMask combinePrivacyTimeSpan(VsPrivacyMask a, VsPrivacyMask b)
        {
            a.ValidFrom = Math.Min(a.ValidFrom, b.ValidFrom);
            a.ValidTill = Math.Max(a.ValidTill, b.ValidTill);
            return a;
        }

        /// <summary>
        /// The order of checks runs from cheap to costly, with the reference image compared last.
        /// Two disabled masks always count as equal, whatever their other settings.
        /// </summary>
        private static bool ComparePrivacyMasks(VsPrivacyMask a, VsPrivacyMask b)
        {
            if (!a.Enabled && !b.Enabled)
            {
                return true;
            }
            if (a.Enabled != b.Enabled)
            {
                return false;
            }
			if(a.MaskColor != b.MaskColor)
			{
				return false;
			}
            if(a.Mode != b.Mode)
            {
                return false;
            }
            if(a.TransparencyLevel != b.TransparencyLevel)
            {
                return false;
            }
            if(a.StaticAreas.Count != b.StaticAreas.Count)
            {
                return  false;
            }
            if (a.PrivacyBW != b.PrivacyBW)
            {
                return false;
            }
            if (a.PrivacyDuration != b.PrivacyDuration)
            {
                return false;
            }
            if (a.PrivacySensibility != b.PrivacySensibility)
            {
                return false;
            }
            if (a.PrivacySize != b.PrivacySize)
            {
                return false;
            }
            //byte field is last  test
            for (int i = 0; i < a.StaticAreas.Count; i++)
            {
                if (!a.StaticAreas[i].Equals(b.StaticAreas[i]))
                {
                    return false;
                }
            }
            if(!compareByteArrayRandomly(a.ReferenceImage,b.ReferenceImage))
            {
                return false;
            }
            return true;
        }
        
        // compare two byte arrays at about 40 evenly spread positions
        private static bool compareByteArrayRandomly(byte[] a, byte[] b)
        {
            // This is a sampled comparison, so arrays that differ only between the sampled
            // positions still count as equal. A null array on either side throws, and the caller
            // catches it.
            if (a.Length != b.Length)
            {
                return false;
            }
            // The step keeps the checks to about 40 reads. For example, a length of 1000 gives a
            // step of 25, so 40 reads, while a length of 30 gives a step of 1 and every byte is
            // read.
            int step = Math.Max(1, a.Length / 40);
            for (int i = 0; i < a.Length; i += step)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Creates an entity from a generic object
        /// Order of childs of gObj is crucial
        /// </summary>
        /// <param name="gObj"></param>
        /// <returns>The newly created entity or null on errors</returns>
        public static IEntity FromGObject(GObject gObj, bool createSubclass)
        {
            if (gObj == null)
            {
                return null;
            }
            // The seven children of gObj must come in a fixed order: id, name, type, media id,
            // enabled, status, data. This order matches GObjectCount. A NULL media id becomes -1,
            // and NULL data goes on as null.
            IEntity hResult = Deserialize(
                gObj.GetChildAt(0).AsInt8,  //id: long
                gObj.GetChildAt(1).AsString,//name:String
                (EntityType)gObj.GetChildAt(2).AsInt8,   //type:long
                gObj.GetChildAt(3).Status[GObject.STATUS.NULL] ? -1 : gObj.GetChildAt(3).AsInt8,//mediaid: long
                gObj.GetChildAt(4).AsBoolean,   //enabled: true
                gObj.GetChildAt(5).AsInt4,//int status:
                gObj.GetChildAt(6).Status[GObject.STATUS.NULL] ? null : gObj.GetChildAt(6).AsByteArray,   //byte[]
                createSubclass
                );
            return hResult;
        }

        #region helpers

        // hard coded for faster search
        // If no hierarchy was set (null) then the mapping will be searched for the given type.
        // In this case you won't retrieve your subclass if you are no direct child of a mapped type.
        private static Type GetType(EntityType type)
        {
            Type result = null;

            EntityType? current = type;
            // The search walks up the type hierarchy until it finds a mapped ancestor. Without a
            // hierarchy, only an exact key in the mapping matches. It returns null when nothing
            // matches, and the caller then falls back to a plain Entity.
            while (result == null && current != null)
            {
                if (_typeMapping.ContainsKey((EntityType)current))
                {
                    result = _typeMapping[(EntityType)current];
                }
                else if (_typeHierarchy != null)
                {
                    current = _typeHierarchy.GetParent((EntityType)current);
                }
                else
                {
                    current = null;
                }
            }

            return result;
        }

        public static void SetTypeHierarchy(GenericTree<EntityType> types)
        {
            _typeHierarchy = types;
        }

        #endregion //- helpers -

        // -------------------------------- PROPERTIES --------------------------------

        #region public properties

        
        [XmlIgnore]
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlIgnore]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public string LocalizedName
        {
            get { return Entity.GetLocalizedName(this); }
        }
        
        [XmlIgnore]
        public EntityType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        
        [XmlIgnore]
        public long MediaID
        {
            get { return _mediaID; }
            set { _mediaID = value; }
        }

        [XmlIgnore]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [XmlIgnore]
        public int Status
        {
            get { return _status; }
            set {
                _status = value; 
            }
        }
        public bool IsStatusError()
        {
            return _status < 0;
        }
        public bool IsStatusState()
        {
            return !IsStatusError();
        }
        /// <summary>
        /// UUID of the installation used for administration servers
        /// </summary>
        [XmlIgnore]
        public Guid InstallationID { get; set; }

        #endregion //- public properties -


        [XmlIgnore]
        public byte[] VersionAsBytes
        {
            get
            {
                List<byte> data = new List<byte>();
                byte value;
                // Parts that are not numbers or are out of the 0..255 range are silently dropped.
                // For example, "4.5_12.x" gives {4,5,12}. This throws if Version is null.
                foreach (string part in Version.Split('.', '_'))
                {
                    if (byte.TryParse(part, out value))
                    {
                        data.Add(value);
                    }
                }
                return data.ToArray();
            }
            set
            {
                this.Version = Utilities.VersionByteArrayToString(value);
            }
        }

        

        // ----------------------------- METHODS -----------------------

        #region enity management
        
        #region clone/copy

        /// <summary>
        /// !!! To be called from a child class that has at least
        /// all attributes that Entity has plus these :-)
        /// So such a child must create a new copy first and than
        /// call super once...
        /// </summary>
        protected virtual IEntity createCopy()
        {
            return new Entity();
        }

        /// <summary>
        /// Copy ctor is not possible, because it's base IEntity, so we cannot instantiate IEntity here!!!
        /// This method can be overwritten ba a child to do the copy with only 1 call to super...
        /// This is a fix for overwriting in pure virtual inheritance
        /// </summary>
        /// <param name="copy"></param>
        protected virtual void doCopy(ref IEntity copy)
        {
            copy.ID = _id;
            copy.Type = _type;
            copy.Name = _name;
            copy.MediaID = _mediaID;
            copy.Enabled = _enabled;
            copy.Status = _status;
            copy.InstallationID = InstallationID;
        }

        /// <summary>
        /// Careful! This is only a reference copy!
        /// All children still share the same instances of other entities!!! But same IDs!!!
        /// </summary>
        [XmlIgnore]
        public virtual IEntity Copy
        {
            get
            {
                // Subclasses override createCopy to return their own type, then extend doCopy. The
                // children are not copied.
                IEntity result = createCopy();
                doCopy(ref result);
                return result;
            }
        }

        [XmlIgnore]
        public virtual IEntity DeepCopy
        {
            get
            {
                string functionname = "[" + getName() + ".DeepCopy.get]";
                // A deep copy always builds plain Entity nodes, not subclasses, so subclass fields
                // are lost. The checks below can only log a warning.
                IEntity result = new Entity(this);
                if (!Equals(result))
                {
                    _log.Warn(functionname + " Error [ 1 ] creating deep copy of " + this);
                }
                if (ChildCount != result.ChildCount)
                {
                    _log.Warn(functionname + " Error [ 2 ] creating deep copy of " + this);
                }
                return result;
            }
        }
        #endregion //- clone/copy -

        // ------------------------ IEntity Interface
        #region IEntity members

        [XmlIgnore]
        public virtual IEntity Parent
        {
            // The setter and AddChild/RemoveChild call each other. The inequality checks on both
            // sides stop the endless back and forth.
            get { return _parent; }
            set
            {
                // only do something if parent changed
                if (_parent != value)
                {
                    // remove from existing parent if defined
                    if (_parent != null)
                    {
                        _parent.RemoveChild(this);
                    }
                    // set new parent (which may also be null here)
                    _parent = value;
                    // if new parent is defined, add this
                    if (_parent != null)
                    {
                        _parent.AddChild(this);
                    }
                }
            }
        }

        [XmlIgnore]
        public virtual List<IEntity> Children
        {
            get { return _children; }
        }

        [XmlIgnore]
        public virtual int ChildCount
        {
            get { return this.Children.Count; }
        }
        [XmlIgnore]
        public virtual bool IsRoot
        {
            get { return Parent == null; }
        }

        #region modifiying children

        public virtual IEntity GetChildAt(int index)
        {
            return _children[index];
        }

        public virtual int AddChild(IEntity child)
        {
            // A child already in the list keeps its position and is not moved to the end. The else
            // branch appends only when the child was the last item.
            if (_children.Contains(child))
            {
                int index = _children.IndexOf(child);
                _children.RemoveAt(index);
                if (index < _children.Count)
                {
                    _children.Insert(index, child);
                }
                else
                {
                    _children.Add(child);
                }
                return 0;
            }
            else
            {
                return AddChildAt(child, ChildCount);
            }
        }
        
        public virtual int AddChildAt(IEntity child, int index)
        {
            string functionName = "[" + getName() + ".AddChildAt]";
            // An index equal to ChildCount is allowed and means append. Removing an existing child
            // first can make an index that was valid equal to the new count, which the check below
            // turns into an append.
            if (index < 0 || index > ChildCount)
            {
                _log.Error(functionName + " Bad Index [ " + index + " ], ChildCount = " + ChildCount);
                return -1;
            }
            if (_children.Contains(child))
            {
                // remove child to place the new one at the desired index
                _children.Remove(child);
            }
            if (index < 0 || index >= ChildCount)
            {
                _children.Add(child);
            }
            else
            {
                _children.Insert(index, child);
            }
            if (child.Parent != this)
            {
                child.Parent = this;
            }
            return 0;
        }

        public virtual int RemoveChild(IEntity child)
        {
            if (!_children.Contains(child))
            {
                return -1;
            }
            _children.Remove(child);
            // The child is removed from the list before Parent is cleared, so the Parent setter's
            // call back to RemoveChild finds nothing and returns -1.
            child.Parent = null;
            return 0;
        }

        public virtual int RemoveChild(long id)
        {
            foreach (IEntity child in _children)
            {
                if (child.ID == id)
                {
                    // Returning right after Remove is required, because removing while the foreach
                    // keeps going would throw.
                    _children.Remove(child);
                    child.Parent = null;
                    return 0;
                }
            }
            return -1;
        }

        public virtual int RemoveChildAt(int index)
        {
            string functionName = "[" + getName() + ".RemoveChildAt]";
            if (index < 0 || index >= ChildCount)
            {
                _log.Error(functionName + " Bad Index [ " + index + " ], ChildCount = " + ChildCount);
                return -1;
            }
            IEntity child = _children[index];
            return RemoveChild(child);
        }

        #endregion //- modifying children -

        /// <summary>
        /// That methods checks if the given entityID is one of the communication partners of the entity.
        /// With that information the entity knows if it is affected by the event change.
        /// </summary>
        /// <param name="entityID"></param>
        /// <returns></returns>
        public virtual bool IsAffectedBy(long entityID)
        {
            return entityID == this.ID;
        }

        #endregion //- IEntity members -

        #endregion //- entity management -
        #region helpers

        protected bool ArrayListEquals(System.Collections.ArrayList list1, System.Collections.ArrayList list2)
        {
            string functionName = "[" + getName() + ".ArrayListEquals]";
            if (list1.Count != list2.Count)
            {
                _log.Debug(functionName + " " + list1.Count + " != " + list2.Count);
                return false;
            }
            for (int i = 0; i < list1.Count; i++)
            {
                // This checks that each list contains the other's items, not their order.
                // Duplicate counts are not compared, so [a,a,b] equals [a,b,b].
                if (!list1.Contains(list2[i]))
                {
                    _log.Debug(functionName + " " + list1 + " does not contain " + list2[i]);
                    return false;
                }
                if (!list2.Contains(list1[i]))
                {
                    _log.Debug(functionName + " " + list2 + " does not contain " + list1[i]);
                    return false;
                }
            }
            return true;
        }
        #endregion //- helpers -

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            IEntity e = obj as IEntity;
            if (e == null)
                return false;
            // Equality and hashing use only the ID, so copies with the same ID count as equal
            // whatever their content. GetHashCode cuts the ID down to an int.
            return _id == e.ID;
        }

        public override int GetHashCode()
        {
            return (int)_id;
        }

        public override string ToString()
        {
            return "[" + this.GetType().Name + "] "
                + "Name = " + ((_name == null) ? "null" : _name) + ", "
                + "ID = " + _id + ", "
                + "Type = " + _type + ", "
                + "Enabled = " + Enabled + ", "
                + "Status = " + Status;
        }

        public virtual string ToTreeString()
        {
            string hstr = "";
            ToTreeString(ref hstr, 0);
            return hstr;
        }

        protected virtual void ToTreeString(ref string str, int indent)
        {
            for (int i = 0; i < indent; i++)
            {
                str += "    ";
            }
            str += ToString() + "\n";
            // This cast assumes every child is an Entity, so any other IEntity child throws.
            foreach (Entity child in Children)
            {
                child.ToTreeString(ref str, indent + 1);
            }
        }
        #region static methods

        public static string GetLocalizedName(IEntity entity)
        {
            //predefined names for each folder with static ids which are unique in any installation:
            if (entity.ID == 1) return Constants.GetString("Entity.Root");
            if (entity.ID == 30) return Constants.GetString("Entity.Users");
            if (entity.ID == 31) return Constants.GetString("Entity.Groups");
            if (entity.ID == 103) return Constants.GetString("Entity.Profiles");
            if (entity.ID == 100) return Constants.GetString("Entity.Computers");
            if (entity.ID == 108) return Constants.GetString("Entity.REs");
            if (entity.ID == 101) return Constants.GetString("Entity.Devices");
            if (entity.ID == 102) return Constants.GetString("Entity.Times");            
            if (entity.ID == 104) return Constants.GetString("Entity.Layers");
            if (entity.ID == 105) return Constants.GetString("Entity.System");
            if (entity.ID == 5) return Constants.GetString("Entity.Alarms");
            if (entity.ID == 4) return Constants.GetString("Entity.Events");
            if (entity.ID == 1052) return Constants.GetString("Entity.Server");
            if (entity.ID == 1055) return Constants.GetString("Entity.SNMPServer");
            if (entity.ID == 1057) return Constants.GetString("Entity.Ebues");
            if (entity.ID == 1053) return Constants.GetString("Entity.Emails");
            if (entity.ID == 3) return Constants.GetString("Entity.Auth");
            if (entity.ID == 1050) return Constants.GetString("Entity.Backup");
            if (entity.ID == 1056) return Constants.GetString("Entity.NATList");
            if (entity.ID == 1051) return Constants.GetString("Entity.Calendar");
            if (entity.ID == 106) return Constants.GetString("Entity.Maps");
            if (entity.ID == 115) return Constants.GetString("Entity.Videowalls");
            if (entity.ID == 107) return Constants.GetString("Entity.Buttons");
            if (entity.ID == 109) return Constants.GetString("Entity.Patrols");
            if (entity.ID == 114) return Constants.GetString("Entity.Tours");
            if (entity.ID == 110) return Constants.GetString("Entity.Extensions");
            if (entity.ID == 7) return Constants.GetString("Entity.ExtensionsCIT");
            if (entity.ID == 8) return Constants.GetString("Entity.ExtensionsPOS");
            if (entity.ID == 9) return Constants.GetString("Entity.ExtensionsATM");
            if (entity.ID == 10) return Constants.GetString("Entity.ExtensionsLPR");
            if (entity.ID == 113) return Constants.GetString("Entity.LicensePlateGroups");
            if (entity.ID == 111) return Constants.GetString("Entity.WebPages");
            if (entity.ID == 112) return Constants.GetString("Entity.VideoClassifications");

            //the schedulable actions
            if (entity.Type == (EntityType)99) return Constants.GetString("Entity.Action");
            if ((long)entity.Type == 9901) return Constants.GetString("Entity.ActionRecStart");
            if ((long)entity.Type == 9902) return Constants.GetString("Entity.ActionRecStop");
            if ((long)entity.Type == 9903) return Constants.GetString("Entity.ActionAlertRecStart");
            if ((long)entity.Type == 9904) return Constants.GetString("Entity.ActionAlertRecStop");
            if ((long)entity.Type == 9905) return Constants.GetString("Entity.ActionExportFtp");
            // The e-mail action adds the entity name after the translated label. The two types
            // below format the name into the translated text.
            if ((long)entity.Type == 9941) return Constants.GetString("Entity.ActionEmail") + " " + entity.Name;
            if ((long)entity.Type == 9971) return Constants.GetString("Entity.ActionEbuesTcp");
            if ((long)entity.Type == 9961) return Constants.GetString("Entity.ActionLPRStart");

            //the alarming types for watchdog:
            if ((long)entity.Type == 9831 || (long)entity.Type == 9835)
                return Constants.GetString("Entity.TriggerLicensePlateUnknown");

            if ((long)entity.Type == 9862 || (long)entity.Type == 9865)
                return Constants.GetString("Entity.TriggerVABadSignal");

            if ((long)entity.Type == 9863 || (long)entity.Type == 9866)
                return Constants.GetString("Entity.TriggerVAUnknownView");

            if ((long)entity.Type == 9834 || (long)entity.Type == 9838)
                return Constants.GetString("Entity.TriggerLicensePlateWrongLane");

            if ((long)entity.Type == 9833 || (long)entity.Type == 9837)
                return Constants.GetString("Entity.TriggerLicensePlateWrongTime");

            if ((long)entity.Type == 9832 || (long)entity.Type == 9836)
                return string.Format(Constants.GetString("Entity.TriggerLicensePlateList"), entity.Name);

            if ((long)entity.Type == 9841)
                return Constants.GetString("Entity.TriggerPointOfSaleStart");

            if ((long)entity.Type == 9842)
                return string.Format(Constants.GetString("Entity.TriggerPointOfSaleStop"), entity.Name);

            if ((long)entity.Type == 9851)
                return Constants.GetString("Entity.TriggerAutomaticTellingMachineStart");
            // These two keys are joined with an underscore, unlike the dotted keys around them.
            if ((long)entity.Type == 9809)
                return Constants.GetString("Entity_TriggerTampering");
            if ((long)entity.Type == 9810)
                return Constants.GetString("Entity_TriggerVideoLoss");

            if ((long)entity.Type == 9935)
                return Constants.GetString("Entity.ActionTourStart");

            if ((long)entity.Type == 9936)
                return Constants.GetString("Entity.ActionTourStop");

            //default is the name
            return entity.Name;
        }

        #endregion static methods
    }
}
