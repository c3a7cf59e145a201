using System.Collections;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Base of the output entities (EntityType.Action and its children).
	/// </summary>
	public class Action : Entity
	{
		public Action() : this(-1L, "unnamed", EntityType.Action, (long)BlobID.Action) { }
		public Action(long id, string name, EntityType type, long mediaID)
			: base(id, name, type, mediaID) { }

		protected override IEntity createCopy()
		{
			return new Action();
		}
	}

	/// <summary>
	/// An output of a device that is switched by the action; outputs start at 1.
	/// </summary>
	public abstract class OutputAction : Action
	{
		public int OutputNumber = 1;

		protected OutputAction(EntityType type, long mediaID) : base(-1L, "unnamed", type, mediaID) { }

		protected override void doCopy(ref IEntity copy)
		{
			((OutputAction)copy).OutputNumber = OutputNumber;
			base.doCopy(ref copy);
		}
	}

	public class DigitalOutputHigh : OutputAction
	{
		public DigitalOutputHigh() : base(EntityType.DigitalOutputHigh, (long)BlobID.DefaultOutputHigh) { }
		protected override IEntity createCopy() { return new DigitalOutputHigh(); }
	}

	public class DigitalOutputLow : OutputAction
	{
		public DigitalOutputLow() : base(EntityType.DigitalOutputLow, (long)BlobID.DefaultOutputLow) { }
		protected override IEntity createCopy() { return new DigitalOutputLow(); }
	}

	public class SerialOutput : OutputAction
	{
		public string Value = "";
		public SerialOutput() : base(EntityType.SerialOutput, (long)BlobID.Action) { }
		protected override IEntity createCopy() { return new SerialOutput(); }
		protected override void doCopy(ref IEntity copy)
		{
			((SerialOutput)copy).Value = Value;
			base.doCopy(ref copy);
		}
	}

	public class SPSOutputOn : OutputAction
	{
		public SPSOutputOn() : base(EntityType.SPSOutputOn, (long)BlobID.SPS) { }
		protected override IEntity createCopy() { return new SPSOutputOn(); }
	}

	public class SPSOutputOff : OutputAction
	{
		public SPSOutputOff() : base(EntityType.SPSOutputOff, (long)BlobID.SPS) { }
		protected override IEntity createCopy() { return new SPSOutputOff(); }
	}

	/// <summary>
	/// Sends a mail to the recipients of an e-mail list.
	/// </summary>
	public class Email : Action
	{
		public long EmailListID = -1;
		public string Subject = "";
		public string Text = "";

		public Email() : base(-1L, "unnamed", EntityType.ActionSendEmail, (long)BlobID.Email1) { }
		protected override IEntity createCopy() { return new Email(); }
		protected override void doCopy(ref IEntity copy)
		{
			Email mail = (Email)copy;
			mail.EmailListID = EmailListID;
			mail.Subject = Subject;
			mail.Text = Text;
			base.doCopy(ref copy);
		}
	}

	/// <summary>
	/// A third party system connected to the installation.
	/// </summary>
	public class ThirdParty : Entity
	{
		public ThirdParty() : base(-1L, "unnamed", EntityType.ThirdParty, -1L) { }
		protected override IEntity createCopy() { return new ThirdParty(); }
	}

	/// <summary>
	/// Base of the entries of a patrol group.
	/// </summary>
	[System.Serializable]
	public class PatrolEntry
	{
	}

	/// <summary>
	/// A patrol: groups of entries (waits) run one after the other.
	/// </summary>
	public class PatrolEntity : Entity
	{
		[XmlElement(typeof(PatrolWaitEntry))]
		[XmlElement(typeof(PatrolEntry))]
		public ArrayList PatrolEntries = new ArrayList();

		public PatrolEntity() : base(-1L, "Patrol", EntityType.Patrol, (long)BlobID.Patrol) { }
		protected override IEntity createCopy() { return new PatrolEntity(); }
		protected override void doCopy(ref IEntity copy)
		{
			((PatrolEntity)copy).PatrolEntries = new ArrayList(PatrolEntries);
			base.doCopy(ref copy);
		}
	}

	/// <summary>
	/// The server side of a multimedia database (runtime entity of the media store).
	/// </summary>
	public class MultimediaDatabase : Entity
	{
		public string ManualExportTemporaryPath = "";

		public MultimediaDatabase() : base(-1L, "MultimediaDatabase", EntityType.RuntimeMDB, -1L) { }
		protected override IEntity createCopy() { return new MultimediaDatabase(); }
		protected override void doCopy(ref IEntity copy)
		{
			((MultimediaDatabase)copy).ManualExportTemporaryPath = ManualExportTemporaryPath;
			base.doCopy(ref copy);
		}
	}
}
