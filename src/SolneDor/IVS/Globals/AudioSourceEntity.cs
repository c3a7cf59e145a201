/*
 * An audio source entity with standard and alarm recording settings, start and stop buttons, and a
 * command list. The recording and button classes copy themselves through a Copy property: virtual
 * createCopy builds an instance of the right subclass, then virtual doCopy fills it, and each
 * override chains to the base doCopy. AudioSourceEntity.doCopy uses this so the copy gets its own
 * recording and button objects.
 */
using System;
using System.Collections;
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
	public class AudioSourceEntity : Entity
	{
		#region attributes
		private const string _class = "AudioSourceEntity";
		#region static definitions
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
		public long MultiMediaDBID;
		#region settings
		public AudioStandardRecording StandardRecording = new AudioStandardRecording();

		public AudioAlarmRecording AlarmRecording = new AudioAlarmRecording();

		public const int MAX_COMMANDS = 1;
		/// <summary>
		/// Each item is written as an AudioCommandButton element with no wrapper; the ArrayList
		/// accepts any object, but doCopy casts every item to AudioCommandButton.
		/// </summary>
		[System.Xml.Serialization.XmlElement(typeof(AudioCommandButton))]
		public ArrayList Commands = new ArrayList();

		public AudioCommandButton StartCommand = new AudioCommandButton();

		public AudioCommandButton StopCommand = new AudioCommandButton();

		#endregion
		#endregion
		#region constructors
		protected override string getName() { return "AudioSourceEntity<" + Name + "/" + ID + ">"; }

		public AudioSourceEntity() : base(-1L, "AudioSource", EntityType.AudioSource, 27L)
		{
		}
		#endregion
		#region copy functions
		protected override IEntity createCopy()
		{
			AudioSourceEntity copy = new AudioSourceEntity();
			return copy;
		}
		protected override void doCopy(ref IEntity copy)
		{
			// A copy of another type skips these fields but still reaches base.doCopy.
			if (copy is AudioSourceEntity)
			{
				AudioSourceEntity a = (AudioSourceEntity)copy;
				a.MultiMediaDBID = this.MultiMediaDBID;
				// Copy is typed AudioRecording, and the cast holds because the overridden
				// createCopy builds the matching subclass, so TimeRangeID comes along for standard
				// recording.
				a.StandardRecording = (AudioStandardRecording)this.StandardRecording.Copy;
				a.AlarmRecording = (AudioAlarmRecording)this.AlarmRecording.Copy;

				// The copy's Commands list starts empty from its field initializer, so each button
				// copy is appended once, in source order.
				foreach (AudioCommandButton commandButton in this.Commands)
				{
					// Copies every field of each button, including UseDTMF and solneDorButtonID.
					a.Commands.Add(commandButton.Copy);
				}
				a.StartCommand = this.StartCommand.Copy;
				a.StopCommand = this.StopCommand.Copy;
			}
			base.doCopy(ref copy);
		}
		#endregion
	}

	[Serializable()]
	public class AudioRecording
	{
		public bool RecordingEnabled = true;
		public long MaxRecordingSize = 1048576000L;
		public long MaxRecordingTime = 259200000L; //three days in ms

		public bool TimeBasedRecording;

		protected virtual AudioRecording createCopy()
		{
			return new AudioRecording();
		}
		protected virtual void doCopy(ref AudioRecording ar)
		{
			ar.RecordingEnabled = RecordingEnabled;
			ar.TimeBasedRecording = TimeBasedRecording;
			ar.MaxRecordingSize = MaxRecordingSize;
			ar.MaxRecordingTime = MaxRecordingTime;
		}

		/// <summary>
		/// Every read returns a new object: createCopy chooses the runtime type and doCopy sets the
		/// four shared recording fields.
		/// </summary>
		public virtual AudioRecording Copy
		{
			get
			{
				AudioRecording ar = createCopy();
				doCopy(ref ar);
				return ar;
			}
		}

		#region CTOR
		public AudioRecording()
		{

		}
		#endregion
	}

	[Serializable()]
	public class AudioStandardRecording : AudioRecording
	{
		#region copy functions
		protected override AudioRecording createCopy()
		{
			return new AudioStandardRecording();
		}
		/// <summary>
		/// Sets TimeRangeID on the copy first, then base.doCopy copies the four shared fields.
		/// </summary>
		protected override void doCopy(ref AudioRecording copy)
		{
			//need to be copied, even if TimeBasedRecording is false
			if (copy is AudioStandardRecording)
			{
				AudioStandardRecording a = (AudioStandardRecording)copy;
				a.TimeRangeID = this.TimeRangeID;
			}
			base.doCopy(ref copy);
		}

		public long TimeRangeID = -1111;

		#endregion

		#region CTOR
		public AudioStandardRecording()
		{

		}
		#endregion
	}

	[Serializable()]
	public class AudioAlarmRecording : AudioRecording
	{
		#region copy functions
		protected override AudioRecording createCopy()
		{
			return new AudioAlarmRecording();
		}
		protected override void doCopy(ref AudioRecording copy)
		{
			if (copy is AudioAlarmRecording)
			{
				AudioAlarmRecording a = (AudioAlarmRecording)copy;
			}
			base.doCopy(ref copy);
		}
		#endregion

		#region CTOR
		public AudioAlarmRecording()
		{

		}
		#endregion
	}

	[Serializable()]
	public class AudioCommandButton
	{
		public bool Enabled = false;
		public string CommandText = "";
		public string DTMFSequence = "";
		public bool UseDTMF = true;
		public long solneDorButtonID;

		#region CTOR
		public AudioCommandButton()
		{
		}
		/// <summary>
		/// UseDTMF keeps its default of true and solneDorButtonID keeps 0.
		/// </summary>
		public AudioCommandButton(bool Enabled, string CommandText, string DTMFSequence)
		{
			this.Enabled = Enabled;
			this.CommandText = CommandText;
			this.DTMFSequence = DTMFSequence;
		}
		#endregion

		#region copy functions
		protected virtual AudioCommandButton createCopy()
		{
			return new AudioCommandButton();
		}
		protected virtual void doCopy(ref AudioCommandButton audioCommandButton)
		{
			audioCommandButton.Enabled = this.Enabled;
			audioCommandButton.CommandText = this.CommandText;
			audioCommandButton.DTMFSequence = this.DTMFSequence;
			audioCommandButton.UseDTMF = this.UseDTMF;
			audioCommandButton.solneDorButtonID = this.solneDorButtonID;
		}

		/// <summary>
		/// Every read builds a new button through createCopy and doCopy.
		/// </summary>
		public virtual AudioCommandButton Copy
		{
			get
			{
				AudioCommandButton copy = createCopy();
				doCopy(ref copy);
				return copy;
			}
		}
		#endregion
	}
}
