using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.CoreServer;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;
using Button = System.Windows.Forms.Button;

namespace SolneDor.Tests.Utils
{
    /// <summary>
    /// 019's dialogs under Xvfb, as the host program opens them: each is driven through its own
    /// controls and hands back what was chosen or does its job against the stand-in.
    /// </summary>
    [Collection("CoreServer")]
    public class DialogTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public DialogTests(CameraFixture fixture)
        {
            f = fixture;
        }

        private static T find<T>(Form dialog, string name) where T : Control
        {
            return (T)dialog.Controls.Find(name, true).Single();
        }

        private static void ok(Form dialog)
        {
            ((IButtonControl)dialog.AcceptButton).PerformClick();
        }

        /// <summary>
        /// Clicks the button where a user can: the control under its centre on screen is the
        /// button, and it stands above the dialog's Close panel.
        /// </summary>
        private static void click(Form dialog, string name)
        {
            Button button = find<Button>(dialog, name);
            Rectangle bounds = button.RectangleToScreen(button.ClientRectangle);
            Point centre = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            Control hit = dialog;
            for (Control child; (child = hit.GetChildAtPoint(hit.PointToClient(centre))) != null; )
                hit = child;
            Assert.Same(button, hit);
            Panel close = find<Panel>(dialog, "panel1");
            Assert.True(bounds.Bottom <= close.RectangleToScreen(close.ClientRectangle).Top, name + " " + bounds);
            button.PerformClick();
        }

        /// <summary> 010's new grid layer dialog, noting what its finalizer's Dispose(false) threw. </summary>
        private class DroppedDialog : NewGridLayerDialog
        {
            public static volatile bool Finalized;
            public static Exception Thrown;

            protected override void Dispose(bool disposing)
            {
                try
                {
                    base.Dispose(disposing);
                }
                catch (Exception e)
                {
                    Thrown = e;
                }
                Finalized |= !disposing;
            }
        }

        [Fact]
        public void DialogLeftToTheFinalizerIsDisposedThereWithoutThrowing()
        {
            // As 010's GridLayerSummaryConfigLayer adds a layer: shown on its window's thread (the
            // tests' main window's, which lives on as the program's does: Mono's X11 driver
            // crashed now and then on events for the windows of a thread that had ended),
            // cancelled, never disposed. Of three, one at least is collected though a stale word
            // that Mono scans on some stack may keep one.
            using (TileUi ui = new TileUi())
                ui.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        NewGridLayerDialog dialog = new DroppedDialog();
                        UiHost.ShowDialog(dialog, () => find<Button>(dialog, "bCancel").PerformClick());
                    }
                });
            // A program ends on an exception from the finalizer thread; the test host only
            // swallows it, so the dialogs note it.
            CameraFixture.WaitFor(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return DroppedDialog.Finalized;
            }, 10000, "a dropped dialog's finalizer");
            Assert.Null(DroppedDialog.Thrown);
        }

        [Fact]
        public void InstallationDialogsHandBackThePickedInstallations()
        {
            List<Guid> ids = CoreServiceHelper.GetInstallationIDs();
            Assert.Contains(f.InstallationID, ids);
            using (InstallationChoiceDialog choice = new InstallationChoiceDialog())
            {
                choice.SetInstallations(ids);
                choice.SetInstallation(f.InstallationID);
                Assert.Equal(DialogResult.OK, UiHost.ShowDialog(choice, () => ok(choice)));
                Assert.Equal(f.InstallationID, choice.GetInstallation());
            }
            // Two installations listed under different names (the stand-ins' names are alike).
            List<Guid> two = new List<Guid> { f.InstallationID, Guid.NewGuid() };
            using (InstallationMultiChoiceDialog multi = new InstallationMultiChoiceDialog())
            {
                multi.SetInstallations(two);
                multi.SetCheckedInstallations(two);
                Assert.Equal(DialogResult.OK, UiHost.ShowDialog(multi, () =>
                {
                    find<CheckedListBox>(multi, "checkedListBox1").SetItemChecked(0, false);
                    ok(multi);
                }));
                Assert.Equal(new[] { two[1] }, multi.GetCheckedInstallations());
            }
            using (InstallationMultiChoiceWithCithCustomDialog custom = new InstallationMultiChoiceWithCithCustomDialog())
            {
                custom.SetInstallations(ids);
                Assert.Equal(DialogResult.OK, UiHost.ShowDialog(custom, () =>
                {
                    find<CheckBox>(custom, "cbUseCutomServer").Checked = true;
                    find<TextBox>(custom, "tbCustomHost").Text = "127.0.0.1";
                    find<TextBox>(custom, "tbCustomPort").Text = "60123";
                    ok(custom);
                }));
                Assert.True(custom.GetUseCustomServer());
                Assert.Equal(new ServerAddress("127.0.0.1", 60123), custom.GetCustomServer());
                Assert.Empty(custom.GetCheckedInstallations());
            }
        }

        [Fact]
        public void LanguageDialogHandsBackThePickedCulture()
        {
            using (LanguageDialog dialog = new LanguageDialog())
            {
                Assert.Equal(DialogResult.OK, UiHost.ShowDialog(dialog, () =>
                {
                    dialog.Controls.OfType<RadioButton>().Single(rb => rb.Tag != null && ((CultureInfo)rb.Tag).TwoLetterISOLanguageName == "it").Checked = true;
                    ok(dialog);
                }));
                Assert.Equal("it-IT", dialog.Culture.Name);
            }
        }

        [Fact]
        public void DisconnectedDialogCountsDownToTheNextLogOnAndCancels()
        {
            // A log-on replaces the client's default installation, so the dialog is cancelled
            // before its first try.
            using (DisconnectedDialog dialog = new DisconnectedDialog(new LoginInfo()))
            {
                Label next = find<Label>(dialog, "lNext");
                Assert.Equal(DialogResult.Cancel, UiHost.ShowDialog(dialog, () =>
                {
                    UiHost.Pump(() => next.Text == "59" || next.Text == "58", 5000, "the count-down");
                    Assert.Equal("1", find<Label>(dialog, "lCount").Text);
                    find<Button>(dialog, "button1").PerformClick();
                }));
            }
        }

        [Fact]
        public void MmDBDialogShowsTheDatabasesZoneAndCameras()
        {
            Guid config = CoreServiceHelper.ConfigInstallationID;
            CoreServiceHelper.ConfigInstallationID = f.InstallationID;
            try
            {
                using (MmDBDialog dialog = new MmDBDialog(f.Entity(800)))
                {
                    ListView cameras = null, zones = null;
                    UiHost.ShowDialog(dialog, () =>
                    {
                        cameras = find<ListView>(dialog, "lvCameras");
                        zones = find<ListView>(dialog, "lvZones");
                        find<Button>(dialog, "bOK").PerformClick();
                    });
                    Assert.Single(zones.Items.Cast<ListViewItem>());
                    // A standard and an alarm row per camera in name order, a gap, then the totals.
                    List<string> names = cameras.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    Assert.Equal(new[] { "Car park", "", "Entrance", "", "Loading bay", "", "Yard PTZ", "", "" }, names.Take(9));
                    Assert.Equal(11, names.Count);
                    // An hour of recording at 5 frames per second, and the time since.
                    Assert.InRange(long.Parse(cameras.Items[0].SubItems[3].Text, NumberStyles.Number), 18000, 19000);
                }
            }
            finally
            {
                CoreServiceHelper.ConfigInstallationID = config;
            }
        }

        [Fact]
        public void OverrideProtectionDialogListsAndRemovesProtectedRecordings()
        {
            long stop = TimeUtils.NowAsLong - 60000, start = stop - 10000;
            Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).SetWriteProtection(ref start, ref stop));
            using (UiHost host = new UiHost())
            using (AlarmRecordOverrideProtectionDialog dialog = new AlarmRecordOverrideProtectionDialog())
            {
                dialog.Show();
                // The cameras of this installation (the other installation's have the same IDs).
                foreach (ListViewItem camera in find<ListView>(dialog, "listView").Items)
                    camera.Checked = ((IEntity)camera.Tag).InstallationID == f.InstallationID;
                click(dialog, "bRequest");
                ListView list = find<ListView>(dialog, "lvProtectedAlarmrecordings");
                UiHost.Pump(() => list.Items.Count > 0 && find<Button>(dialog, "bRequest").Enabled, 10000, "the protected recordings");
                ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => ((Range)i.Tag).InstallationID == f.InstallationID);
                Assert.Equal("Entrance", item.Text);

                item.Checked = true;
                click(dialog, "bRemove");
                Assert.StartsWith("info", Assert.Single(host.Messages));
            }
            List<Range> left;
            Assert.Equal(Error.OK, new MediaSourceProxy(f.Entity(CameraFixture.Entrance)).ListWriteProtections(0, TimeUtils.NowAsLong, out left));
            Assert.Empty(left);
        }

        [Fact]
        public void AutomaticExportErrorsAreListedRetriedAndDiscarded()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SolneDor.Tests.AutoExport." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AutomaticExportFailure retried = f.Server.AddAutomaticExportFailure(800, CameraFixture.Entrance, DateTime.Today.AddDays(-1), folder, ErrorCode.MDSExportDirDoesNotExist);
            AutomaticExportFailure discarded = f.Server.AddAutomaticExportFailure(800, CameraFixture.CarPark, DateTime.Today.AddDays(-1), folder + "-gone", ErrorCode.MDSExportDirDoesNotExist);
            Guid config = CoreServiceHelper.ConfigInstallationID;
            CoreServiceHelper.ConfigInstallationID = f.InstallationID;
            try
            {
                using (UiHost host = new UiHost())
                using (AutomaticExportErrorsForm form = new AutomaticExportErrorsForm())
                {
                    form.Show();
                    find<EntityCheckedListBox>(form, "eclbMDBs").CheckAll();
                    ListView list = find<ListView>(form, "listView1");
                    find<Button>(form, "bQueryForErrors").PerformClick();
                    UiHost.Pump(() => list.Items.Count == 2, 10000, "the failed exports");
                    Assert.Equal(new[] { "Entrance", "Car park" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));

                    list.Items[0].Checked = true;
                    find<Button>(form, "bDoAction").PerformClick();
                    UiHost.Pump(() => f.Server.ExportSequences.Any(s => s.Directory == folder), 10000, "the retried export");
                    list.Items[0].Checked = false;
                    list.Items[1].Checked = true;
                    find<ComboBox>(form, "cbAction").SelectedIndex = 1;
                    find<Button>(form, "bDoAction").PerformClick();
                    MultiMediaDBProxy mdb = new MultiMediaDBProxy();
                    Assert.Equal(Error.OK, mdb.Init(f.InstallationID, 800));
                    List<IAutomaticExportError> errors = null;
                    UiHost.Pump(() => mdb.GetAutomaticExportErrors(out errors) == Error.OK && errors.Count == 0, 10000, "the discard");
                }
            }
            finally
            {
                CoreServiceHelper.ConfigInstallationID = config;
                Directory.Delete(folder, true);
            }
        }
    }
}
