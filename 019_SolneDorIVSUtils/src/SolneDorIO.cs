using System;
using System.Reflection;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.CoreServiceProxies.RPC;
using log4net;

namespace SolneDor.IVS.Utils
{
	public class SolneDorIO
	{
		// ----------------------------------------------------------------
		// Logging
		// ----------------------------------------------------------------
        private const string _class = "SolneDorIO";
		protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		protected virtual string getName() { return _class; }

        /// <summary>
        /// Reports whether the camera model behind a video source supports any kind of pan, tilt or
        /// zoom. canPTZ stays false on every error return.
        /// </summary>
        public static Error CheckPTZ(Guid installationID, long videoSourceID, out bool canPTZ)
        {
            canPTZ = false;

            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(installationID);

            IEntity videoSourceEntity = proxy.GetLocalEntity(videoSourceID);
            // Only video inputs and their subtypes have a camera definition, so anything else is
            // reported as not found.
            if (!proxy.IsSubType(EntityType.ENTITY_VIDEO_IN, videoSourceEntity.Type))
            {
                return new Error(ErrorCode.CORE_OBJECT_NOT_FOUND);
            }

            // Features come from the static definition for the entity type, not from the live
            // device.
            VIDEO_CAMERA_DEFINITION videoCameraDef = DEFINITIONS.GetVideoCameraDefinition(videoSourceEntity.Type);
            VsFeatures features = videoCameraDef.Features;

            // Any one of absolute, continuous or relative control on any axis is enough.
            if (features.CanAbsolutePan ||
                features.CanContinuousPan ||
                features.CanRelativePan ||
                features.CanAbsoluteTilt ||
                features.CanContinuousTilt ||
                features.CanRelativeTilt ||
                features.CanAbsoluteZoom ||
                features.CanContinuousZoom ||
                features.CanRelativeZoom)
            {
                canPTZ = true;
            }

            return Error.OK;
        }

        /// <summary>
        /// Finds the sibling that represents the opposite state of a signal entity under the same
        /// parent, such as the low side of a high digital input. Returns CORE_OBJECT_NOT_FOUND for
        /// unsupported types or when no sibling matches.
        /// </summary>
        public static Error GetCorrespondingEntity(Guid installationID, long inputID, out long outputID)
        {
            Error err;
            IEntity entity;
            IEntity mgrEntity;
            EntityType[] correspondingTypes;
            int number;
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(installationID);
            // outputID stays 0 on every error return.
            outputID = 0;


            entity = proxy.GetLocalEntity(TreeType.ENTITY_TREE, inputID);
            if (entity == null)
            {
                return new Error(ErrorCode.CORE_OBJECT_NOT_FOUND);
            }

            // This first filter uses the local tree copy to reject unsupported types before the
            // full entity is fetched. The second switch below repeats the same set because it
            // reads type-specific fields from the fetched object.
            switch (entity.Type)
            {
                case EntityType.DIGITAL_INPUT_HIGH:
                case EntityType.DIGITAL_INPUT_LOW:
                case EntityType.SPS_INPUT_ON:
                case EntityType.SPS_INPUT_OFF:
                case EntityType.SPS_AREA_TRIGGER_ON_OFF:
                case EntityType.SPS_AREA_TRIGGER_OFF_ON:
                case EntityType.IO_START:
                case EntityType.IO_END:
                case EntityType.IO_RELOAD:
                case EntityType.IO_RESET:
                case EntityType.SPS_OUTPUT_ON:
                case EntityType.SPS_OUTPUT_OFF:
                case EntityType.DIGITAL_OUTPUT_HIGH:
                case EntityType.DIGITAL_OUTPUT_LOW:
                    break;
                default:
                    return new Error(ErrorCode.CORE_OBJECT_NOT_FOUND);
            }

            // The full entity is needed for the InputNumber, OutputNumber or AreaNumber fields.
            // The local tree entry only serves the type check and the parent lookup.
            err = proxy.GetEntityByID(inputID, out entity);
            if (err != Error.OK)
                return err;

            switch (entity.Type)
            {
                case EntityType.DIGITAL_INPUT_LOW:
                    {
                        number = ((DigitalInputLow)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.DIGITAL_INPUT_HIGH, EntityType.ENTITY_IOAPPLICATION };
                        break;
                    }
                case EntityType.DIGITAL_INPUT_HIGH:
                    {
                        number = ((DigitalInputHigh)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.DIGITAL_INPUT_LOW, EntityType.ENTITY_IOAPPLICATION };
                        break;
                    }
                case EntityType.DIGITAL_OUTPUT_HIGH:
                    {
                        number = ((DigitalOutputHigh)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.DIGITAL_OUTPUT_LOW, EntityType.ENTITY_IOAPPLICATION };
                        break;
                    }
                case EntityType.DIGITAL_OUTPUT_LOW:
                    {
                        number = ((DigitalOutputLow)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.DIGITAL_OUTPUT_HIGH, EntityType.ENTITY_IOAPPLICATION };
                        break;
                    }
                case EntityType.SPS_INPUT_ON:
                    {
                        number = ((SPSInputOn)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.SPS_INPUT_OFF, EntityType.ENTITY_SPSAPPLICATION };
                        break;
                    } 
                case EntityType.SPS_INPUT_OFF:
                    {
                        number = ((SPSInputOff)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.SPS_INPUT_ON, EntityType.ENTITY_SPSAPPLICATION };
                        break;
                    }

                // Both area trigger directions share the SPCAreaTrigger class and match on
                // AreaNumber. They pair with the SPC application type rather than the SPS one.
                case EntityType.SPS_AREA_TRIGGER_ON_OFF:
                    {
                        number = ((SPCAreaTrigger)entity).AreaNumber;
                        correspondingTypes = new[] { EntityType.SPS_AREA_TRIGGER_OFF_ON, EntityType.ENTITY_SPCAPPLICATION };
                        break;
                    }
                case EntityType.SPS_AREA_TRIGGER_OFF_ON:
                    {
                        number = ((SPCAreaTrigger)entity).AreaNumber;
                        correspondingTypes = new[] { EntityType.SPS_AREA_TRIGGER_ON_OFF, EntityType.ENTITY_SPCAPPLICATION };
                        break;
                    }
                // number stays 0 here because it is never compared for the IO types.
                case EntityType.IO_START:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IO_END };
                        break;
                    }
                case EntityType.IO_END:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IO_START };
                        break;
                    }
                case EntityType.IO_RELOAD:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IO_RESET };
                        break;
                    }
                case EntityType.IO_RESET:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IO_RELOAD };
                        break;
                    }
                case EntityType.SPS_OUTPUT_ON:
                    {
                        number = ((SPSOutputOn)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.SPS_OUTPUT_OFF, EntityType.ENTITY_SPSAPPLICATION };
                        break;
                    }
                case EntityType.SPS_OUTPUT_OFF:
                    {
                        number = ((SPSOutputOff)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.SPS_OUTPUT_ON, EntityType.ENTITY_SPSAPPLICATION };
                        break;
                    }
                default:
                    return new Error(ErrorCode.CORE_OBJECT_NOT_FOUND);
            }

            // Only children of the input's parent whose type is in correspondingTypes come back.
            // The second entry, the application type, is requested alongside but never matched
            // below, since the loop only accepts correspondingTypes[0].
            err = proxy.GetEntitiesAsTree(proxy.GetLocalEntity(TreeType.ENTITY_TREE, entity.ID).Parent.ID, TreeType.ENTITY_TREE, correspondingTypes, true, true, out mgrEntity);
            if (err != Error.OK)
                return err;

            foreach (IEntity IEntity in mgrEntity.Children)
            {
                // Only the opposite-state type is matched. For a DIGITAL_INPUT_LOW with
                // InputNumber 3, the result is the DIGITAL_INPUT_HIGH sibling whose InputNumber is
                // also 3. The first match wins, so duplicate numbers under one parent resolve to
                // whichever child the tree lists first.
                if (IEntity.Type == correspondingTypes[0])
                {
                    switch (IEntity.Type)
                    {
                        case EntityType.DIGITAL_INPUT_LOW:
                            {
                                if (((DigitalInputLow)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DIGITAL_INPUT_HIGH:
                            {
                                if (((DigitalInputHigh)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DIGITAL_OUTPUT_HIGH:
                            {
                                if (((DigitalOutputHigh)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DIGITAL_OUTPUT_LOW:
                            {
                                if (((DigitalOutputLow)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPS_INPUT_ON:
                            {
                                if (((SPSInputOn)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPS_INPUT_OFF:
                            {
                                if (((SPSInputOff)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                } 
                                break;
                            }
                        case EntityType.SPS_AREA_TRIGGER_ON_OFF:
                            {
                                if (((SPCAreaTrigger)IEntity).AreaNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPS_AREA_TRIGGER_OFF_ON:
                            {
                                if (((SPCAreaTrigger)IEntity).AreaNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        // The IO start/end and reload/reset pairs carry no number, so the first
                        // sibling of the opposite type is taken.
                        case EntityType.IO_START:
                        case EntityType.IO_END:
                        case EntityType.IO_RELOAD:
                        case EntityType.IO_RESET:
                            {
                                outputID = IEntity.ID;
                                return Error.OK;
                            }
                        case EntityType.SPS_OUTPUT_ON:
                            {
                                if (((SPSOutputOn)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPS_OUTPUT_OFF:
                            {
                                if (((SPSOutputOff)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                    }
                }
            }

            // Also reached when the parent has children of the opposite type but none with the
            // same number.
            return new Error(ErrorCode.CORE_OBJECT_NOT_FOUND);
        }       
    }

	public class EntityTypeHelper
	{
		
		// ----------------------------------------------------------------
		// GetVideoServerType
		// ----------------------------------------------------------------

		public static EntityType GetVideoServerType(VideoSourceEntity vsEntity)
		{
			// Returns the type of the video source's parent in the entity tree, or -1 cast to
			// EntityType when there is no parent.
			IEntityMgrProxy m_proxy = CoreServiceHelper.GetIEntityMgrProxy(vsEntity.InstallationID);

			EntityType videoServerType;

			IEntity videoServerParent = m_proxy.GetLocalEntity(TreeType.ENTITY_TREE, vsEntity.ID).Parent;

			if (videoServerParent == null)
			{
				return ((EntityType)(-1L));
			}

			videoServerType = videoServerParent.Type;

			// A snapshot parent is not a real server, so the type recorded in the archive is
			// reported instead.
			if (m_proxy.IsSubType(EntityType.SNAPSHOT, videoServerType))
			{
				videoServerType = vsEntity.Archive.OriginalVideoServerType;
			}

			return videoServerType;
		}
	}
}
