using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Core;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// The alarm list (AlarmControl with its filter and AlarmDetailsControl) as a host program
    /// places it beside an archive player, against the alarms and recordings of the core-server
    /// stand-in.
    /// </summary>
    [Collection("CoreServer")]
    public class AlarmListJobsTests
    {
        private const long Intrusion = 701;
        private readonly LoggedOnClient f;

        /// <summary> The installation the client logged on to first, whose alarms the alarm manager holds. </summary>
        public AlarmListJobsTests(LoggedOnClient client)
        {
            f = client;
        }

        /// <summary>
        /// The alarm list, its details and the old player the details play in, made and driven on
        /// the program's UI thread (TileUi's window).
        /// </summary>
        private sealed class AlarmList : IDisposable
        {
            public readonly TileUi Ui = new TileUi();
            public readonly List<string> Messages = new List<string>();
            public ArchivePanel Player;
            public AlarmControl Control;
            public Action<AlarmFilterDialog> Filter;

            public AlarmList()
            {
                Utilities.RegisterDelegates(new DefaultDelegateWrapper
                {
                    Invoker = Ui.Form,
                    // A filter the list refuses reopens the dialog: the user cancels then.
                    ShowDialog = form =>
                    {
                        if (Messages.Count > 0)
                            return DialogResult.Cancel;
                        Filter((AlarmFilterDialog)form);
                        return DialogResult.OK;
                    },
                    ShowError = (msg, err, desc) => Messages.Add("error " + err),
                    ShowInfo = (msg, desc) => Messages.Add("info"),
                    StartAsyncOperation = () => { },
                    EndAsyncOperation = () => { }
                });
                Ui.Run(() =>
                {
                    Player = new ArchivePanel();
                    Control = new AlarmControl();
                    Player.Init();
                    Control.Details = new AlarmDetailsControl();
                    Control.Details.Player = Player;
                    Control.Details.Init();
                    Control.Player = Player;
                    Ui.Form.Controls.Clear();
                    Ui.Form.Controls.Add(Control);
                    Ui.Form.Controls.Add(Control.Details);
                });
                Assert.Equal(Error.OK, Ui.Run(() => Control.Init()));
            }

            public AlarmSummaryControl List
            {
                get { return Control.Controls.OfType<AlarmSummaryControl>().Single(); }
            }

            /// <summary> Runs the filter and waits for the list it loads. </summary>
            public ITriggeredAlarm[] Query(Action<AlarmFilterDialog> filter)
            {
                Filter = filter;
                Ui.Run(() =>
                {
                    List.Items.Add("loading");
                    Control.Controls.OfType<System.Windows.Forms.Button>().Single().PerformClick();
                });
                CameraFixture.WaitFor(() => Ui.Run(() => !List.Items.Cast<ListViewItem>().Any(i => i.Text == "loading")), 10000, "the alarm list");
                return Ui.Run(() => List.Items.Cast<ListViewItem>().Select(i => (ITriggeredAlarm)i.Tag).ToArray());
            }

            public void Dispose()
            {
                Ui.Run(() =>
                {
                    Control.Details.Dispose();
                    Control.Dispose();
                    Player.Dispose();
                });
                Ui.Dispose();
            }
        }

        /// <summary> Checks the entries of the dialog's list (alarms or cameras) that are ours and pass. </summary>
        private void check(AlarmFilterDialog dialog, string list, long id)
        {
            CheckedListBox box = (CheckedListBox)dialog.Controls.Find(list, true).Single();
            for (int i = 0; i < box.Items.Count; i++)
            {
                EntityIdentifier e = (EntityIdentifier)box.Items[i].GetType().GetField("ID").GetValue(box.Items[i]);
                box.SetItemChecked(i, e.InstallationID == f.InstallationID && e.EntityID == id);
            }
        }

        private void lastMinutes(AlarmFilterDialog dialog)
        {
            dialog.FilterFromDate = DateTime.Now.AddMinutes(-2);
            dialog.FilterTillDate = DateTime.Now.AddMinutes(1);
        }

        private StoredEvent trigger(params long[] cameras)
        {
            AlarmTriggeredArgs args = new AlarmTriggeredArgs();
            args.V = 2;
            foreach (long c in cameras)
                args.C.Add(c);
            return f.Server.PushEvent((long)EventType.AlarmTriggered, Intrusion, -1, args.Cnf);
        }

        [Fact]
        public void TriggeredAlarmIsListedAndItsDetailsShowTheCamerasAlarmRecording()
        {
            MediaSourceProxy msp = new MediaSourceProxy(CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetLocalEntityCopy(TreeType.Admin, CameraFixture.Entrance));
            // The alarm's recording: from 5 s before the alarm to 2 s after it.
            long started = 0;
            Assert.Equal(Error.OK, msp.StartAlarmRecording(5000, 2000, ref started));
            // The alarm triggered at the console is confirmed with a comment, behind the licence
            // check as the proxy running as a service handles it.
            IAlarmMgrProxy alarms = IAlarmMgrProxy.GetInstance();
            StoredEvent alarm;
            alarms.StartAlarmHandling();
            try
            {
                Assert.Equal(Error.OK, alarms.InitService(5000));
                alarm = trigger(CameraFixture.Entrance);
                Assert.True(LoggedOnClient.WaitFor(() => alarms.GetTriggeredAlarm(f.InstallationID, alarm.ID) != null));
                Assert.Equal(Error.OK, alarms.AlarmConfirmed(alarms.GetTriggeredAlarm(f.InstallationID, alarm.ID), "On my way"));
                Assert.True(LoggedOnClient.WaitFor(() => f.Server.Events.Any(ev => ev.Type == (long)EventType.AlarmConfirmed && ev.ID == alarm.ID)));
            }
            finally
            {
                alarms.StopAlarmHandling();
                IAlarmMgrProxy.DisposeInstance();
                IAlarmMgrProxy.GetInstance().InitClient(5000);
            }

            using (AlarmList list = new AlarmList())
            {
                ITriggeredAlarm[] found = list.Query(d =>
                {
                    lastMinutes(d);
                    d.AlarmFilterMode = d.ALARM_FILTER_BY_NAME;
                    check(d, "clbAlarms", Intrusion);
                });
                ITriggeredAlarm listed = found.Single(a => a.InstallationID == f.InstallationID && a.EventID == alarm.ID);
                Assert.Equal(Intrusion, listed.AlarmID);

                ListView cams = list.Ui.Run(() =>
                {
                    list.Control.Details.ShowDetails(listed);
                    return (ListView)list.Control.Details.Controls.Find("lvCams", true).Single();
                });
                CameraFixture.WaitFor(() => list.Ui.Run(() => cams.Items.Count > 0), 10000, "the camera's alarm recording");
                Assert.Equal("Entrance", list.Ui.Run(() => cams.Items.Cast<ListViewItem>().Single().Text));
                Range recording = list.Ui.Run(() => (Range)((object[])cams.Items[0].Tag)[1]);
                Assert.True(recording.Start <= alarm.TimeMs && recording.Stop >= alarm.TimeMs - 1000, recording + " " + alarm.TimeMs);

                // The comment typed in the comment form is announced on the alarm.
                Form comments = (Form)typeof(AlarmDetailsControl).GetField("_ucForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list.Control.Details);
                string[] commentsShown = null;
                comments.Shown += (s, e) =>
                {
                    commentsShown = comments.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();
                    comments.Controls.OfType<TextBox>().Single().Text = "Checked on site";
                    comments.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                };
                list.Ui.Run(() => ((System.Windows.Forms.Button)list.Control.Details.Controls.Find("bComments", true).Single()).PerformClick());
                CameraFixture.WaitFor(() => f.Server.Events.Any(ev => ev.Type == (long)EventType.UserComment && ev.SourceID == Intrusion
                    && Encoding.UTF8.GetString(ev.Cnf).Contains("Checked on site")), 10000, "the comment at the server");
                Assert.Equal(new[] { "On my way" }, commentsShown);
                Assert.Empty(list.Messages);
            }
        }

        [Fact]
        public void DetailsOfAnAlarmWithoutCameraListShowTheCameraOfItsRecordingEvents()
        {
            // A version 1 alarm carries no cameras: its recording comes as single start and stop
            // events the alarm caused.
            StoredEvent alarm = f.Server.PushEvent((long)EventType.AlarmTriggered, Intrusion, -1, new AlarmTriggeredArgs().Cnf);
            f.Server.PushEvent((long)EventType.AlarmRecordingStart, CameraFixture.Entrance, alarm.ID, null);
            f.Server.PushEvent((long)EventType.AlarmRecordingStop, CameraFixture.Entrance, alarm.ID, null);

            using (AlarmList list = new AlarmList())
            {
                ITriggeredAlarm listed = list.Query(d =>
                {
                    lastMinutes(d);
                    d.AlarmFilterMode = d.ALARM_FILTER_BY_NAME;
                    check(d, "clbAlarms", Intrusion);
                }).Single(a => a.InstallationID == f.InstallationID && a.EventID == alarm.ID);
                Assert.False(listed.RecordingCameraIDsValid);

                ListView cams = list.Ui.Run(() =>
                {
                    list.Control.Details.ShowDetails(listed);
                    return (ListView)list.Control.Details.Controls.Find("lvCams", true).Single();
                });
                CameraFixture.WaitFor(() => list.Ui.Run(() => cams.Items.Count > 0), 10000, "the camera's alarm recording");
                Assert.Equal("Entrance", list.Ui.Run(() => cams.Items.Cast<ListViewItem>().Single().Text));
            }
        }

        [Fact]
        public void FilterNarrowsTheListByTimePriorityAndCamera()
        {
            StoredEvent alarm = trigger();
            StoredEvent atEntrance = f.Server.PushEvent((long)EventType.AlarmRecordingStart, CameraFixture.Entrance, -1, null);
            StoredEvent atCarPark = f.Server.PushEvent((long)EventType.AlarmRecordingStart, CameraFixture.CarPark, -1, null);

            using (AlarmList list = new AlarmList())
            {
                System.Func<ITriggeredAlarm[], long[]> ids = a => a.Where(x => x.InstallationID == f.InstallationID && x.EventID >= alarm.ID).Select(x => x.EventID).OrderBy(id => id).ToArray();
                Action<AlarmFilterDialog> intrusion = d =>
                {
                    d.AlarmFilterMode = d.ALARM_FILTER_BY_NAME;
                    check(d, "clbAlarms", Intrusion);
                };
                // Before the alarm: nothing; in its minutes: the alarm.
                Assert.Empty(ids(list.Query(d => { intrusion(d); d.FilterFromDate = DateTime.Now.AddHours(-2); d.FilterTillDate = DateTime.Now.AddHours(-1); })));
                Assert.Equal(new[] { alarm.ID }, ids(list.Query(d => { intrusion(d); lastMinutes(d); })));

                // Priority 30 is level 2: a range of levels 1 to 2 holds it, levels 3 to 10 do not.
                System.Action<AlarmFilterDialog, int, int> levels = (d, high, low) =>
                {
                    lastMinutes(d);
                    d.AlarmFilterMode = d.ALARM_FILTER_BY_PRIORITY;
                    d.HighestAlarmPriority = high;
                    d.LowestAlarmPriority = low;
                };
                Assert.Equal(new[] { alarm.ID }, ids(list.Query(d => levels(d, 1, 2))));
                Assert.Empty(ids(list.Query(d => levels(d, 3, 10))));

                // Manual recordings of the picked camera only.
                ITriggeredAlarm[] manual = list.Query(d =>
                {
                    levels(d, 3, 10);
                    d.FilterManualAlarmRecordings = true;
                    check(d, "clbVideoSources", CameraFixture.Entrance);
                });
                Assert.Equal(new[] { atEntrance.ID }, ids(manual));
                Assert.IsType<ManualAlarmRecording>(manual.Single(a => a.InstallationID == f.InstallationID && a.EventID == atEntrance.ID));
                Assert.Empty(list.Messages);
            }
        }
    }
}
