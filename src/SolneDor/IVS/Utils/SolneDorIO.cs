/*
 * Answers questions about configured entities through the installation's entity manager proxy.
 * CheckPTZ reports whether a video source's camera definition has any pan, tilt or zoom
 * capability. GetCorrespondingEntity maps an I/O entity to its paired counterpart, for example a
 * low-level digital input to the high-level input with the same number, by searching the children
 * of the entity's parent in the Admin tree. EntityTypeHelper.GetVideoServerType gives the type of
 * the server a video source belongs to, replacing an archive server's type with the type recorded
 * in the source's archive data. Every method reads entities only and reports problems as Error
 * values.
 */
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
		/// <summary>
		/// The logger and getName are instance or protected members, while the public methods of
		/// this class are static and do not use them.
		/// </summary>
		protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		protected virtual string getName() { return _class; }

        public static Error CheckPTZ(Guid installationID, long videoSourceID, out bool canPTZ)
        {
            // canPTZ is set before any check, so it is false on every error return.
            canPTZ = false;

            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(installationID);

            IEntity videoSourceEntity = proxy.GetLocalEntity(videoSourceID);
            // Only video inputs and their subtypes have a camera definition, so anything else, or
            // an ID missing from the tree, is reported as not found.
            if (videoSourceEntity == null || !proxy.IsSubType(EntityType.VideoSource, videoSourceEntity.Type))
            {
                return new Error(ErrorCode.ClientInvalidEntity);
            }

            // Capabilities come from the static camera definition for the entity type, not from
            // the individual entity.
            VIDEO_CAMERA_DEFINITION videoCameraDef = DEFINITIONS.GetVideoCameraDefinition(videoSourceEntity.Type);
            VsFeatures features = videoCameraDef.Features;

            // Any one of the nine pan, tilt or zoom capabilities, absolute, continuous or
            // relative, is enough to report PTZ support.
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

        public static Error GetCorrespondingEntity(Guid installationID, long inputID, out long outputID)
        {
            Error err;
            IEntity entity;
            IEntity mgrEntity;
            EntityType[] correspondingTypes;
            int number;
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(installationID);
            // outputID stays 0 on every error return, including when no counterpart is found.
            outputID = 0;


            // The local Admin tree copy is used first to reject unsupported types before the full
            // entity is fetched.
            entity = proxy.GetLocalEntity(TreeType.Admin, inputID);
            if (entity == null)
            {
                return new Error(ErrorCode.ClientInvalidEntity);
            }

            // Only the fourteen paired I/O types listed here have a counterpart; every other type
            // is rejected.
            switch (entity.Type)
            {
                case EntityType.DigitalInputHigh:
                case EntityType.DigitalInputLow:
                case EntityType.SPSInputOn:
                case EntityType.SPSInputOff:
                case EntityType.TriggerIntrusionDetectionSPCActive:
                case EntityType.TriggerIntrusionDetectionSPCInactive:
                case EntityType.IOStart:
                case EntityType.IOEnd:
                case EntityType.IOReload:
                case EntityType.IOReset:
                case EntityType.SPSOutputOn:
                case EntityType.SPSOutputOff:
                case EntityType.DigitalOutputHigh:
                case EntityType.DigitalOutputLow:
                    break;
                default:
                    return new Error(ErrorCode.ClientInvalidEntity);
            }

            // The full entity is fetched because the local copy is only used for the type check,
            // while the input, output or area number is read from this entity.
            err = proxy.GetEntityByID(inputID, out entity);
            if (err != Error.OK)
                return err;

            // Each case records the number that identifies the pair and the counterpart type first
            // in correspondingTypes. IO start/end and reload/reset pairs carry no number, so 0 is
            // used. The default branch is reached only if the fetched entity's type differs from
            // the one checked above.
            switch (entity.Type)
            {
                case EntityType.DigitalInputLow:
                    {
                        number = ((DigitalInputLow)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.DigitalInputHigh, EntityType.IOApplication };
                        break;
                    }
                case EntityType.DigitalInputHigh:
                    {
                        number = ((DigitalInputHigh)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.DigitalInputLow, EntityType.IOApplication };
                        break;
                    }
                case EntityType.DigitalOutputHigh:
                    {
                        number = ((DigitalOutputHigh)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.DigitalOutputLow, EntityType.IOApplication };
                        break;
                    }
                case EntityType.DigitalOutputLow:
                    {
                        number = ((DigitalOutputLow)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.DigitalOutputHigh, EntityType.IOApplication };
                        break;
                    }
                case EntityType.SPSInputOn:
                    {
                        number = ((SPSInputOn)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.SPSInputOff, EntityType.SPS };
                        break;
                    } 
                case EntityType.SPSInputOff:
                    {
                        number = ((SPSInputOff)entity).InputNumber;
                        correspondingTypes = new[] { EntityType.SPSInputOn, EntityType.SPS };
                        break;
                    }

                case EntityType.TriggerIntrusionDetectionSPCActive:
                    {
                        number = ((SPCAreaTrigger)entity).AreaNumber;
                        correspondingTypes = new[] { EntityType.TriggerIntrusionDetectionSPCInactive, EntityType.SPCDevice };
                        break;
                    }
                case EntityType.TriggerIntrusionDetectionSPCInactive:
                    {
                        number = ((SPCAreaTrigger)entity).AreaNumber;
                        correspondingTypes = new[] { EntityType.TriggerIntrusionDetectionSPCActive, EntityType.SPCDevice };
                        break;
                    }
                case EntityType.IOStart:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IOEnd };
                        break;
                    }
                case EntityType.IOEnd:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IOStart };
                        break;
                    }
                case EntityType.IOReload:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IOReset };
                        break;
                    }
                case EntityType.IOReset:
                    {
                        number = 0;
                        correspondingTypes = new[] { EntityType.IOReload };
                        break;
                    }
                case EntityType.SPSOutputOn:
                    {
                        number = ((SPSOutputOn)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.SPSOutputOff, EntityType.SPS };
                        break;
                    }
                case EntityType.SPSOutputOff:
                    {
                        number = ((SPSOutputOff)entity).OutputNumber;
                        correspondingTypes = new[] { EntityType.SPSOutputOn, EntityType.SPS };
                        break;
                    }
                default:
                    return new Error(ErrorCode.ClientInvalidEntity);
            }

            // The search covers the children of the input's parent in the Admin tree, limited to
            // correspondingTypes; the parent is taken from the local tree again.
            err = proxy.GetEntitiesAsTree(proxy.GetLocalEntity(TreeType.Admin, entity.ID).Parent.ID, TreeType.Admin, correspondingTypes, true, true, out mgrEntity);
            if (err != Error.OK)
                return err;

            // Only children of the first type in correspondingTypes are compared, and the first
            // match in child order wins. Example: a DigitalInputLow with InputNumber 3 returns the
            // ID of the sibling DigitalInputHigh whose InputNumber is 3.
            foreach (IEntity IEntity in mgrEntity.Children)
            {
                // The second entry of correspondingTypes is never matched in this loop.
                if (IEntity.Type == correspondingTypes[0])
                {
                    switch (IEntity.Type)
                    {
                        case EntityType.DigitalInputLow:
                            {
                                if (((DigitalInputLow)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DigitalInputHigh:
                            {
                                if (((DigitalInputHigh)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DigitalOutputHigh:
                            {
                                if (((DigitalOutputHigh)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.DigitalOutputLow:
                            {
                                if (((DigitalOutputLow)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPSInputOn:
                            {
                                if (((SPSInputOn)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPSInputOff:
                            {
                                if (((SPSInputOff)IEntity).InputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                } 
                                break;
                            }
                        case EntityType.TriggerIntrusionDetectionSPCActive:
                            {
                                if (((SPCAreaTrigger)IEntity).AreaNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.TriggerIntrusionDetectionSPCInactive:
                            {
                                if (((SPCAreaTrigger)IEntity).AreaNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        // For the unnumbered IO pairs the first child of the counterpart type is
                        // returned without any number check.
                        case EntityType.IOStart:
                        case EntityType.IOEnd:
                        case EntityType.IOReload:
                        case EntityType.IOReset:
                            {
                                outputID = IEntity.ID;
                                return Error.OK;
                            }
                        case EntityType.SPSOutputOn:
                            {
                                if (((SPSOutputOn)IEntity).OutputNumber == number)
                                {
                                    outputID = IEntity.ID;
                                    return Error.OK;
                                }
                                break;
                            }
                        case EntityType.SPSOutputOff:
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

            // Reached when no child of the counterpart type has a matching number, or when the
            // parent has no such children.
            return new Error(ErrorCode.ClientInvalidEntity);
        }       
    }

	public class EntityTypeHelper
	{
		
		// ----------------------------------------------------------------
		// GetVideoServerType
		// ----------------------------------------------------------------

		public static EntityType GetVideoServerType(VideoSourceEntity vsEntity)
		{
			// Looks up the entity manager for the installation the video source belongs to.
			IEntityMgrProxy m_proxy = CoreServiceHelper.GetIEntityMgrProxy(vsEntity.InstallationID);

			EntityType videoServerType;

			// The video server is taken to be the source's parent in the Admin tree.
			IEntity videoServerParent = m_proxy.GetLocalEntity(TreeType.Admin, vsEntity.ID).Parent;

			if (videoServerParent == null)
			{
				// With no parent, -1 cast to EntityType is returned instead of an Error, so
				// callers must test for that value.
				return ((EntityType)(-1L));
			}

			videoServerType = videoServerParent.Type;

			// For an archive server or any of its subtypes, the type comes from the video source's
			// archive data instead of the parent.
			if (m_proxy.IsSubType(EntityType.VideoServer_ARCHIVE, videoServerType))
			{
				videoServerType = vsEntity.Archive.OriginalVideoServerType;
			}

			return videoServerType;
		}
	}
}
