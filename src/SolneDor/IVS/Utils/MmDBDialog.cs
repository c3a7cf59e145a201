/*
 * Lists the storage zones and per-camera track usage of one runtime multimedia database in a
 * dialog, then appends bold summary rows. On load, the combo box is filled either with every
 * RuntimeMDB entity or with the single entity passed to the constructor, and the first one is
 * selected. Loading, the update button and a change of selection all go through showData, which
 * fetches a DatabaseInfo through a proxy, sorts its cameras with CameraSorter and refills both
 * list views. Each camera gives a standard row and an alarm row, which also add into two
 * MmDbStatistic totals that are reset before each refill. Export writes the camera list to a
 * tab-separated file.
 */
namespace SolneDor.IVS.Utils
{
    using log4net;
    using SolneDor.IVS;
    using SolneDor.IVS.CoreServiceProxies;
    using SolneDor.IVS.Globals;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Constants = SolneDor.IVS.Globals.Constants;

    public partial class MmDBDialog : DefaultForm
    {
        /// <summary>
        /// Set only by the second constructor; when non-null, the combo box offers just this entity
        /// instead of all RuntimeMDB entities.
        /// </summary>
        private IEntity initialEntity;
        /// <summary>
        /// Running totals for standard tracks (and, below, alarm tracks); showDatabaseInfo resets
        /// both with Init, so they cover only the database currently shown.
        /// </summary>
        private MmDbStatistic stdStatistic = new MmDbStatistic();
        private MmDbStatistic alarmStatistic = new MmDbStatistic();

        public MmDBDialog()
        {
            this.InitializeComponent();
            // Combo items are IEntity objects, so DisplayMember makes the box show each entity's
            // Name property.
            this.cbRuntimeMDBs.DisplayMember = "Name";
        }

        public MmDBDialog(IEntity ent)
            : this()
        {
            this.initialEntity = ent;
        }


        /// <summary>
        /// Opens a proxy for the given database ID, reads its info and disposes the proxy on both
        /// return paths. If Init fails, its error is returned with databaseInfo left null;
        /// otherwise the GetDatabaseInfo error is returned, and databaseInfo may be non-null either
        /// way.
        /// </summary>
        private Error getMmDbData(long id, out DatabaseInfo databaseInfo)
        {
            databaseInfo = null;
            MultiMediaDBProxy mmDBProxy = new MultiMediaDBProxy();

            Error err = mmDBProxy.Init(CoreServiceHelper.ConfigInstallationID, id);
            if (err != Error.OK)
            {
                mmDBProxy.Dispose();
                return err;
            }

            err = mmDBProxy.GetDatabaseInfo(out databaseInfo);
            if (databaseInfo != null)
            {
                // Sorting here, before display, makes camera rows appear in case-insensitive name
                // order.
                databaseInfo.Contents.Content.Sort(new CameraSorter());
            }
            mmDBProxy.Dispose();
            return err;
        }

        /// <summary>
        /// Selecting index 0 makes one database current whenever any exist; with an empty list
        /// nothing is selected and showData does nothing.
        /// </summary>
        private void getMdbRuntimeEnvirements()
        {
            this.cbRuntimeMDBs.Items.Clear();

            if (this.initialEntity == null)
            {
                IList<IEntity> runtimeMDBs = CoreServiceHelper.GetIEntityMgrProxy(CoreServiceHelper.ConfigInstallationID).GetLocalEntityCopiesByType(SolneDor.IVS.EntityType.RuntimeMDB);
                foreach (IEntity ent in runtimeMDBs)
                {
                    this.cbRuntimeMDBs.Items.Add(ent);
                }
            }
            else
            {
                this.cbRuntimeMDBs.Items.Add(this.initialEntity);
            }

            if (this.cbRuntimeMDBs.Items.Count != 0)
            {
                this.cbRuntimeMDBs.SelectedIndex = 0;
            }
        }

        private void showData()
        {
            // Guards against an empty combo box; only IEntity items are ever added to it, so the
            // cast yields an entity.
            if (this.cbRuntimeMDBs.SelectedIndex >= 0)
            {
                IEntity ent = this.cbRuntimeMDBs.SelectedItem as IEntity;
                this.UpdateDatabaseInfo(ent.ID);
            }
        }


        /// <summary>
        /// A failed call or a missing info hides both lists and shows the error name in the status
        /// bar; the wait cursor is restored after all three branches.
        /// </summary>
        private void UpdateDatabaseInfo(long id)
        {
            this.Cursor = Cursors.WaitCursor;

            DatabaseInfo databaseInfo;
            Error err = this.getMmDbData(id, out databaseInfo);

            if (err != Error.OK)
            {
                this.sbResult.Text = err.ToString();
                this.lvZones.Visible = false;
                this.lvCameras.Visible = false;
            }
            else if (databaseInfo == null)
            {
                // An OK result without data is reported as Error.Unknown.
                this.sbResult.Text = Error.Unknown.ToString();
                this.lvZones.Visible = false;
                this.lvCameras.Visible = false;
            }
            else
            {
                this.showDatabaseInfo(databaseInfo);
            }

            this.Cursor = Cursors.Default;
        }

        private void showDatabaseInfo(DatabaseInfo databaseInfo)
        {
            // Lists are made visible again because an earlier failure may have hidden them.
            this.sbResult.Text = "";
            this.lvZones.Visible = true;
            this.lvCameras.Visible = true;
            this.lvZones.Items.Clear();
            this.lvCameras.Items.Clear();

            // The reset must come before the camera loop, because showTrackContent only adds to
            // these totals.
            this.stdStatistic.Init();
            this.alarmStatistic.Init();

            foreach (MdbZone zone in databaseInfo.Zones.Zone)
            {
                this.showZone(zone);
            }

            foreach (MdbContent content in databaseInfo.Contents.Content)
            {
                this.showCameraContent(content, databaseInfo.ServerTimestamp);
            }


            // Summary rows go last, after every camera has added into the totals.
            this.showCameraStatistic();
        }

        /// <summary>
        /// One row per zone with path, state, writable, quota and used space. A zone that is still
        /// starting shows only its path and the loading text in red, with the later cells left out.
        /// </summary>
        private void showZone(MdbZone zone)
        {
            string path;
            if (zone.ZonePath != null)
                path = zone.ZonePath;
            else
                path = "";

            ListViewItem item = new ListViewItem(path);
            this.lvZones.Items.Add(item);

            string text;

            if (zone.IsStartup)
            {
                text = Constants.GetString("MmDb.Loading");
                item.SubItems.Add(text);
                item.ForeColor = Color.Red;
                return;
            }

            text = Constants.GetString("MmDb.Ready");
            item.SubItems.Add(text);

            if (zone.IsWritable)
            {
                text = CommonStrings.Yes;
            }
            else
            {
                text = CommonStrings.No;
            }
            item.SubItems.Add(text);

            if (zone.Quota > 0)
            {
                // 1073741824 is 2^30, so bytes become GiB; a quota of 536870912 bytes shows as
                // 0.50 with the usual two decimals of "N".
                double quota = (double)zone.Quota / 1073741824;
                item.SubItems.Add(quota.ToString("N"));
            }
            else
            {
                item.SubItems.Add("");
            }

            if (zone.UsedSpace > 0)
            {
                double used = (double)zone.UsedSpace / 1073741824;
                item.SubItems.Add(used.ToString("N"));
            }
            else
            {
                item.SubItems.Add("");
            }
        }

        /// <summary>
        /// Adds the standard row, then the alarm row; only the standard row carries the name and
        /// sequence count, and sequences are counted only into stdStatistic.
        /// </summary>
        private void showCameraContent(MdbContent content, long ServerTimestamp)
        {
            string sequences;

            if (content.AmountOfSequences > 0)
            {
                sequences = content.AmountOfSequences.ToString("N0");
                this.stdStatistic.Sequences += content.AmountOfSequences;
            }
            else
            {
                sequences = "";
            }

            string name;
            // Falls back to the numeric ID when the entity is not known locally; CameraSorter uses
            // the same rule, so sort order matches the shown names.
            IEntity ent = CoreServiceHelper.GetIEntityMgrProxy(CoreServiceHelper.ConfigInstallationID).GetLocalEntity(TreeType.Admin, content.ID);
            if (ent != null)
            {
                name = ent.Name;
            }
            else
            {
                name = content.ID.ToString();
            }

            string type = Constants.GetString("MmDb.Standard");
            this.showTrackContent(name, sequences, type, this.stdStatistic, ServerTimestamp, content.StandardTrack);

            type = Constants.GetString("MmDb.Alarm");
            this.showTrackContent("", "", type, this.alarmStatistic, ServerTimestamp, content.AlarmTrack);
        }

        /// <summary>
        /// Adds one camera row and adds its values into statistics. Cells follow the lvCameras
        /// columns: name, sequences, type, image count, average size, max size, used size, storage
        /// percent, max time range, first, last, range, time-range percent. Empty strings stand for
        /// zero or missing values so later cells stay in their columns.
        /// </summary>
        private void showTrackContent(string name, string sequences, string type, MmDbStatistic statistics, long ServerTimeStamp, Track track)
        {
            ListViewItem item = new ListViewItem(name);
            this.lvCameras.Items.Add(item);

            item.SubItems.Add(sequences);
            item.SubItems.Add(type);

            // Added without a check, unlike the other totals.
            statistics.ImageCount += track.AmountOfFrames;
            if (track.AmountOfFrames > 0)
            {
                item.SubItems.Add(track.AmountOfFrames.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }
            if ((track.AmountOfFrames > 0) && (track.Size > 0))
            {
                // Integer division gives bytes per frame rounded down; 10,000,000 bytes over 3
                // frames gives 3,333,333.
                long averageSize = track.Size / track.AmountOfFrames;
                item.SubItems.Add(averageSize.ToString("N0"));

                statistics.AverageImageSize += averageSize;
                statistics.AverageCameraCount++;
            }
            else
            {
                item.SubItems.Add("");
            }

            if (track.MaxSize > 0)
            {
                // 1048576 is 2^20, so sizes show in MiB; 5242880 bytes shows as 5.00.
                double maxSize = (double)track.MaxSize / 1048576;
                item.SubItems.Add(maxSize.ToString("N"));

                statistics.MaxSize += maxSize;
            }
            else
            {
                item.SubItems.Add("");
            }
            if (track.Size > 0)
            {
                double size = (double)track.Size / 1048576;
                item.SubItems.Add(size.ToString("N"));

                statistics.UsedSize += size;
            }
            else
            {
                item.SubItems.Add("");
            }

            if ((track.MaxSize > 0) && (track.Size > 0))
            {
                // Multiplying before dividing keeps integer precision; Size 750 and MaxSize 1000
                // give 75.
                long percent = track.Size * 100 / track.MaxSize;
                item.SubItems.Add(percent.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }

            if (track.MaxTimerange > 0)
            {
                // Converts milliseconds to whole hours, truncated; 90,000,000 ms gives 25. The
                // totals keep the largest value, not a sum.
                long maxTimerange = track.MaxTimerange / 3600000;
                item.SubItems.Add(maxTimerange.ToString());

                if (maxTimerange > statistics.MaxTimerange)
                {
                    statistics.MaxTimerange = maxTimerange;
                }
            }
            else
            {
                item.SubItems.Add("");
            }

            if (track.FirstTimestamp > 0)
            {
                // Totals keep the earliest first timestamp and the latest last timestamp over all
                // tracks of this type.
                item.SubItems.Add(TimeUtils.LongToDateTime(track.FirstTimestamp).ToString());

                if (track.FirstTimestamp < statistics.FirstTimestamp)
                {
                    statistics.FirstTimestamp = track.FirstTimestamp;
                }
            }
            else
            {
                item.SubItems.Add("");
            }

            if (track.LastTimestamp > 0)
            {
                item.SubItems.Add(TimeUtils.LongToDateTime(track.LastTimestamp).ToString());

                if (track.LastTimestamp > statistics.LastTimestamp)
                {
                    statistics.LastTimestamp = track.LastTimestamp;
                }
            }
            else
            {
                item.SubItems.Add("");
            }

            if ((track.FirstTimestamp > 0) && (track.LastTimestamp > 0))
            {
                // Range is the span between the first and last stored frames, shown as days, hours
                // and minutes.
                item.SubItems.Add(this.formatTimeSpan(track.LastTimestamp - track.FirstTimestamp));
            }

            // Share of the allowed time range already covered, from the first stored frame to the
            // server's time; first at 0, server at 36,000,000 and max 72,000,000 give 50. The
            // server time must be after the first timestamp so the result is positive.
            if ((track.MaxTimerange > 0) && (track.FirstTimestamp > 0) && (ServerTimeStamp > track.FirstTimestamp))
            {
                long timerange = ServerTimeStamp - track.FirstTimestamp;
                long percent = timerange * 100 / track.MaxTimerange;
                item.SubItems.Add(percent.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }
        }

        /// <summary>
        /// Truncates to whole seconds and drops the seconds from the output; 90,061,000 ms gives
        /// 90061 s, that is 1 day, 1 hour, 1 minute. The int cast limits the span to int.MaxValue
        /// seconds.
        /// </summary>
        private string formatTimeSpan(long milliseconds)
        {
            long seconds = milliseconds / 1000;
            TimeSpan span = new TimeSpan(0, 0, 0, (int)seconds);
            string result = String.Format(Constants.GetString("MmDb.TimespanFormat"), span.Days, span.Hours, span.Minutes);

            return result;
        }

        /// <summary>
        /// Inserts an empty separator row, then the bold standard and alarm summary rows.
        /// </summary>
        private void showCameraStatistic()
        {
            ListViewItem item = new ListViewItem("");
            this.lvCameras.Items.Add(item);

            string name, sequences, type;

            name = Constants.GetString("MmDb.Summery");
            if (this.stdStatistic.Sequences > 0)
                sequences = this.stdStatistic.Sequences.ToString("N0");
            else
                sequences = "";

            type = Constants.GetString("MmDb.Standard");

            this.showTrackStatistic(name, sequences, type, this.stdStatistic);

            type = Constants.GetString("MmDb.Alarm");
            this.showTrackStatistic("", "", type, this.alarmStatistic);
        }

        /// <summary>
        /// Follows showTrackContent's column order, with the storage-percent cell left blank for
        /// totals.
        /// </summary>
        private void showTrackStatistic(string name, string sequences, string type, MmDbStatistic statistic)
        {
            ListViewItem item = new ListViewItem(name);
            item.Font = new Font(item.Font, FontStyle.Bold);
            this.lvCameras.Items.Add(item);

            item.SubItems.Add(sequences);
            item.SubItems.Add(type);

            if (statistic.ImageCount > 0)
            {
                item.SubItems.Add(statistic.ImageCount.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }

            if ((statistic.AverageImageSize > 0) && (statistic.AverageCameraCount > 0))
            {
                // An average of per-track averages: tracks with 100 and 300 bytes per frame give
                // 200 whatever their frame counts.
                long averageImageSize = statistic.AverageImageSize / statistic.AverageCameraCount;

                item.SubItems.Add(averageImageSize.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }

            if (statistic.MaxSize > 0)
            {
                item.SubItems.Add(statistic.MaxSize.ToString("N"));
            }
            else
            {
                item.SubItems.Add("");
            }

            if (statistic.UsedSize > 0)
            {
                item.SubItems.Add(statistic.UsedSize.ToString("N"));
            }
            else
            {
                item.SubItems.Add("");
            }

            item.SubItems.Add(""); // percent

            if (statistic.MaxTimerange > 0)
            {
                item.SubItems.Add(statistic.MaxTimerange.ToString("N0"));
            }
            else
            {
                item.SubItems.Add("");
            }

            // DEFAULT_MIN_TIME and 0 are the values Init sets, meaning no track of this type had
            // that timestamp.
            if (statistic.FirstTimestamp != MmDbStatistic.DEFAULT_MIN_TIME)
            {
                item.SubItems.Add(TimeUtils.LongToDateTime(statistic.FirstTimestamp).ToString());
            }
            else
            {
                item.SubItems.Add("");
            }

            if (statistic.LastTimestamp != 0)
            {
                item.SubItems.Add(TimeUtils.LongToDateTime(statistic.LastTimestamp).ToString());
            }
            else
            {
                item.SubItems.Add("");
            }

            if (statistic.FirstTimestamp != MmDbStatistic.DEFAULT_MIN_TIME && statistic.LastTimestamp != 0)
            {
                item.SubItems.Add(this.formatTimeSpan(statistic.LastTimestamp - statistic.FirstTimestamp));
            }
        }

        /// <summary>
        /// The combo box must be filled first so that showData has a selected database.
        /// </summary>
        private void MmDBDialog_Load(object sender, EventArgs e)
        {
            this.getMdbRuntimeEnvirements();
            this.showData();
        }

        private void bUpdate_Click(object sender, EventArgs e)
        {
            this.showData();
        }

        private void cbRuntimeMDBs_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.showData();
        }

        /// <summary>
        /// Writes the camera list, summary rows included, with tab separators to the chosen file;
        /// the zone list is not written. A failure only shows a message.
        /// </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Error err = FileHelper.ListViewToCSV(this.lvCameras, '\t', this.saveFileDialog1.FileName);
                if (err != Error.OK)
                {
                    MessageBox.Show(Constants.GetString("MmDb.CSVExportError"));
                }
            }
        }
    }

    /// <summary>
    /// Orders MdbContent items by their shown name, ignoring case; any other pair compares as
    /// equal. Each comparison looks up both entities again.
    /// </summary>
    internal class CameraSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is MdbContent && y is MdbContent)
            {
                return CaseInsensitiveComparer.Default.Compare(this.getName(x as MdbContent), this.getName(y as MdbContent));
            }

            return 0;
        }

        private string getName(MdbContent content)
        {
            string name;
            IEntity ent = CoreServiceHelper.GetIEntityMgrProxy(CoreServiceHelper.ConfigInstallationID).GetLocalEntity(TreeType.Admin, content.ID);
            if (ent != null)
            {
                name = ent.Name;
            }
            else
            {
                name = content.ID.ToString();
            }

            return name;
        }
    }

    /// <summary>
    /// Totals for one track type. FirstTimestamp starts at Int64.MaxValue so any real timestamp is
    /// smaller and replaces it, and LastTimestamp starts at 0 so any later one replaces it.
    /// </summary>
    internal class MmDbStatistic
    {
        public static Int64 DEFAULT_MIN_TIME = Int64.MaxValue;

        public long Sequences;
        public long ImageCount;
        public int AverageCameraCount;
        public long AverageImageSize;
        public double MaxSize;
        public double UsedSize;
        public long MaxTimerange;
        public long FirstTimestamp = DEFAULT_MIN_TIME;
        public long LastTimestamp;

        /// <summary>
        /// Restores the same starting values as the field initializers; needed before each refill
        /// because the display code only adds to these fields.
        /// </summary>
        public void Init()
        {
            this.Sequences = 0;
            this.ImageCount = 0;
            this.AverageCameraCount = 0;
            this.AverageImageSize = 0;
            this.MaxSize = 0;
            this.UsedSize = 0;
            this.MaxTimerange = 0;
            this.FirstTimestamp = DEFAULT_MIN_TIME;
            this.LastTimestamp = 0;
        }
    }
}
