/*
 * Entity holding a stored PTZ preset as a raw byte array. Both the constructor and doCopy copy the
 * bytes into a new array, so neither the caller's array nor a copy shares PTZData with the source;
 * createCopy supplies the blank instance that doCopy fills before deferring to the base class.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

///
/// 
/// PresetPositionEntity
/// 
using log4net;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class PresetPositionEntity : Entity
	{
		private const string _class = "PresetPositionEntity";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override string getName()
		{
			return "PresetPositionEntity<" + Name + "/" + ID + ">";
		}


		/// <summary>
		/// attribute for storing ptz data
		/// </summary>
		public byte[] PTZData = new byte[1];


		/// <summary>
		/// Sets only the entity type; PTZData keeps its one-byte initial array.
		/// </summary>
		public PresetPositionEntity()
		{
			_type = EntityType.Preset;
		}
		public PresetPositionEntity(long ID, string ptzName, byte[] ptzData) : base(ID, ptzName, EntityType.Preset, 26L)
		{
			PTZData = new byte[ptzData.Length];
			System.Array.Copy(ptzData, 0, PTZData, 0, ptzData.Length);
		}
		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new PresetPositionEntity();
		}
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			// The type check lets doCopy skip the byte copy when handed an instance of another
			// type, while the base copy still runs.
			if (copy is PresetPositionEntity)                          // ... this is >Normal< while root objects are present
			{
				PresetPositionEntity cpy = (PresetPositionEntity)copy;
				cpy.PTZData = new byte[this.PTZData.Length];
				System.Array.Copy(this.PTZData, 0, cpy.PTZData, 0, this.PTZData.Length);
			}
			base.doCopy(ref copy);                                // interface always
		}
		/// <summary>
		/// Answers exactly as the base class does, with debug logging of the queried ID and of a
		/// negative answer.
		/// </summary>
		public override bool IsAffectedBy(long entityID)
		{
			string methodName = "[" + getName() + ".IsAffectedBy]";           // debug
			_log.Debug(methodName + " " + entityID);
			if (base.IsAffectedBy(entityID))
				return true;

			_log.Debug(methodName + " return false");
			return false;
		}
	}   // class PresetPositionEntity

}   // namespace
