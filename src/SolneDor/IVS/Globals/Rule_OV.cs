/*
 * Models video analysis channels and their rules. VideoAnalysis is an analytics device with a list
 * of OV rules; each VideoAnalysisRuleOV wraps an OV_Rule and sends its name, ID and description to
 * that inner rule. The rule's editable descriptionUnion reaches the inner rule only when
 * UpdateInnerRule is called, and HasChanges compares two rules field by field.
 * VideoAnalysisMotionDetectionChannel holds a full-frame region and a list of named polygon
 * regions, each with threshold, sensitivity, trigger and dead-time settings.
 */
using System;
using System.Collections.Generic;
using GarneRia;
using System.Drawing;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
	public class VideoAnalysis : AnalyticsDevice
	{
		protected const string _class = "VideoAnalysis";

		public List<VideoAnalysisRuleOV> Rules = new List<VideoAnalysisRuleOV>();
		public static readonly int MAX_NUMBER_OF_RULES = 5;

		public VideoAnalysis() : base() 
        { 
            // A new video analysis channel starts with CameraFPS set to 8000.
            CameraFPS = 8000;
        }

		protected override string getName() { return "VideoAnalysis<" + Name + "/" + ID + ">"; }

        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}

    public class VideoAnalysis_OV_Channel : VideoAnalysis
    {
        public VideoAnalysis_OV_Channel() : base() { }
    }

    public class VideoAnalysisRule
    {
        public bool Enabled;
        public long TriggerID = -1;
        public long TriggerIDCalibration = -1;
        public long UniqueID = -1;

        private string _ruleName = "";

        /// <summary>
        /// Virtual so that VideoAnalysisRuleOV can store the name in its inner rule and not in
        /// _ruleName.
        /// </summary>
        public virtual string ruleName { get { return _ruleName; } set { _ruleName = value; } }

        public VideoAnalysisRule() { }
    }

    public class VideoAnalysisRuleOV : VideoAnalysisRule
    {
        public OV_Rule InnerRule = new OV_Rule();
        public OV_EventDescritionUnionModificationClass descriptionUnion = new OV_EventDescritionUnionModificationClass();
        public string viewName = "";
        public string EventText = "";
        public string GUIDString = "";       
        public short viewID;
		public long TimeRangeID;
        [XmlIgnore]
        public long CountTally = -1;

        /// <summary>
        /// Reads and writes the inner rule's ID, so the wrapper and InnerRule never hold two
        /// different IDs.
        /// </summary>
        public OV_GUID RuleID { get { return InnerRule.ruleId; } set { InnerRule.ruleId = value; } }

        public bool useShapeDirectionFilter;
		public OV_MinMaxFilter minimumFilter;
		public OV_MinMaxFilter maximumFilter;
        public OV_MaximumSizeChangeFilter maxSizeChangeFilter;
		public bool isCountEvent;

        /// <summary>
        /// Name and description live in InnerRule; setting them here changes the inner rule
        /// directly.
        /// </summary>
        public override string ruleName { get { return InnerRule.ruleName; } set { InnerRule.ruleName = value; } }
		public OV_EventDescription ruleDescription { get { return InnerRule.ruleDescription; } set { InnerRule.ruleDescription = value; } }
        
		/// <summary>
        /// writes the manipulated union to ruleDescription
		/// </summary>
        public void UpdateInnerRule()
        {
            // Call after editing descriptionUnion: its raw bytes replace the inner rule's
            // description, which until then still holds the old bytes.
            InnerRule.ruleDescription.description = descriptionUnion.ToRawByte();
        }

		/// <summary>
		/// checks all attributes of the rule for changes.
		/// </summary>
		public bool HasChanges(VideoAnalysisRuleOV rule)
		{
			// Returns true at the first field that differs and false only when every compared
			// field matches; the checks run in this order.
			if (!rule.ruleName.Equals(this.ruleName))
				return true;

			if (rule.Enabled != this.Enabled)
				return true;

			if (!rule.GUIDString.Equals(this.GUIDString))
				return true;

			if (rule.isCountEvent != this.isCountEvent)
				return true;

			if (!rule.ruleDescription.Equals(this.ruleDescription))
				return true;

			if (rule.TimeRangeID != this.TimeRangeID)
				return true;

			if (rule.UniqueID != this.UniqueID)
				return true;

			if (rule.useShapeDirectionFilter != this.useShapeDirectionFilter)
				return true;

			if (rule.viewID != this.viewID)
				return true;

			if (!rule.viewName.Equals(this.viewName))
				return true;

			if (rule.TriggerID != this.TriggerID)
				return true;

			if (rule.TriggerIDCalibration != this.TriggerIDCalibration)
				return true;

			if (!string.Equals(rule.EventText, this.EventText))
				return true;

			// object.Equals tolerates null on either side: two null filters match, and null
			// against a set filter counts as a change.
			if (!object.Equals(rule.minimumFilter, this.minimumFilter))
				return true;

			if (!object.Equals(rule.maximumFilter, this.maximumFilter))
				return true;

			if (!object.Equals(rule.maxSizeChangeFilter, this.maxSizeChangeFilter))
				return true;
			return false;
		}
    }

    public class VideoAnalysisMotionDetectionChannel : AnalyticsDevice
    {
        /// <summary>
        /// Created with the full-frame flag, so it starts as a closed square over the whole frame.
        /// </summary>
        public VideoAnalysisMotionDetectionRegion FullFrame = new VideoAnalysisMotionDetectionRegion(true);
        public VideoAnalysisMotionDetectionChannel()
            : base()
        {
            this.Type = EntityType.VideoAnalysisSMDChannel;
            Regions = new List<VideoAnalysisMotionDetectionRegion>();
        }

        public List<VideoAnalysisMotionDetectionRegion> Regions = new List<VideoAnalysisMotionDetectionRegion>();
        public void AddRegion(VideoAnalysisMotionDetectionRegion region)
        {
            this.Regions.Add(region);
        }
        public void RemoveRegion(string name)
        {
            // Removes every region whose name matches exactly, including duplicates; an unknown
            // name removes nothing.
            this.Regions.RemoveAll(new Predicate<VideoAnalysisMotionDetectionRegion>((r) => { return r.Name.Equals(name); }));
        }
    }

    public class VideoAnalysisMotionDetectionRegion
    {
        public VideoAnalysisMotionDetectionRegion()
        {
            points = new List<PointF>();
        }

        /// <summary>
        /// With fullFrame set, the polygon runs (0,0), (1,0), (1,1), (0,1) and closes by repeating
        /// (0,0), giving five points.
        /// </summary>
        public VideoAnalysisMotionDetectionRegion(bool fullFrame)
        {
            points = new List<PointF>();
            if (fullFrame == true)
            {
                points.Add(new PointF(0.0f, 0.0f));
                points.Add(new PointF(1.0f, 0.0f));
                points.Add(new PointF(1.0f, 1.0f));
                points.Add(new PointF(0.0f, 1.0f));
                points.Add(new PointF(0.0f, 0.0f));
            }
        }

        public void AddPoint(PointF point)
        {
            this.points.Add(point);
        }

        public void Clear()
        {
            this.points.Clear();
        }

        private List<PointF> points = new List<PointF>();

        /// <summary>
        /// The getter returns a new array, so editing that array does not change the region; the
        /// setter clears the list and then copies each point in.
        /// </summary>
        public PointF[] Points
        {
            get { return points.ToArray(); }
            set { points.Clear(); foreach (PointF p in value) { this.points.Add(p); } }
        }

        public string Name = string.Empty;
        public float Threshold = 0.5f;
        public float Sensitivity = 0.1f;
        public long TriggerId = -1;
        public long DeadTimeSeconds = 0;
        /// <summary>
        /// Not serialized to XML; it starts at DateTime.MinValue.
        /// </summary>
        [XmlIgnore]
        public DateTime LastAlert = DateTime.MinValue;
        
    }
}
