using System;
using System.Collections.Generic;
using System.Reflection;
using SolneDor.IVS;
using SolneDor.IVS.Archive;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Utils;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.Tiles;
using Xunit;

namespace SolneDor.Tests.Archive
{
    /// <summary>
    /// 005's loop dialog as a host opens it (nothing in the library does): the camera's layer in it,
    /// at a time, and the two marks. The dialog only picks the marks: it shows them as the span on
    /// its timeline, and its recording button takes the recording around the tile; no code of
    /// the first commit plays between them (the host would).
    /// </summary>
    [Collection("CoreServer")]
    public class LoopDialogTests : IClassFixture<CameraFixture>
    {
        private readonly CameraFixture f;

        public LoopDialogTests(CameraFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LoopDialogShowsTheMarksOnItsTimelineAndTakesTheRecordingAroundTheTile()
        {
            // Twenty minutes back no test marks an alarm: the recording around the time is the normal one.
            long at = TimeUtils.NowAsLong - 20 * 60000;
            at -= at % 200;
            using (TileUi ui = new TileUi())
            {
                LoopDialog dialog = ui.Run(() => new LoopDialog());
                try
                {
                    MediaSourceProxy media = new MediaSourceProxy(f.Entity(CameraFixture.Entrance));
                    Assert.Equal(Error.OK, media.UpdateRanges());
                    ui.Run(() =>
                    {
                        GridLayerEntity ent;
                        Assert.Equal(Error.OK, UIUtilities.CreateGridLayerEntity(CoreServiceHelper.GetIEntityMgrProxy(f.InstallationID).GetLocalEntityCopy(TreeType.Admin, CameraFixture.Entrance), out ent));
                        GridLayer layer = new GridLayer();
                        Assert.Equal(Error.OK, ((SolneDor.IVS.Layers.Layer)layer).Init(ent));
                        dialog.InitialTime = at;
                        dialog.MediaInfo = media;
                        dialog.Layer = layer;
                        dialog.Show();
                        dialog.LoopStartTime = at - 2000;
                        dialog.LoopStopTime = at + 2000;
                    });
                    MediaSourceControlsPanel timeline = ui.Run(() => (MediaSourceControlsPanel)typeof(LoopDialog).GetField("mediaSourceControlsPanel1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
                    System.Func<Range[]> span = () => ui.Run(() =>
                    {
                        if (timeline.MediaControls.Count == 0)
                            return new Range[0];
                        object recordings = typeof(MediaSourceControl).GetField("recordingsPanel1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timeline.MediaControls[0]);
                        List<Range> ranges = (List<Range>)typeof(RecordingsPanel).GetField("_exportRanges", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(recordings);
                        return ranges == null ? new Range[0] : ranges.ToArray();
                    });
                    // The tile registers selected with the dialog: its row and the marks' span appear.
                    CameraFixture.WaitFor(() => span().Length == 1 && span()[0].Start == at - 2000 && span()[0].Stop == at + 2000, 10000, "the marks' span on the timeline");

                    // The recording button takes the camera's recording around the tile's time.
                    ui.Run(() => dialog.Controls.Find("bSelectRecording", true)[0].GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog.Controls.Find("bSelectRecording", true)[0], new object[] { EventArgs.Empty }));
                    Range recording = media.GetNormalRanges().Find(r => r.Start <= at && r.Stop >= at);
                    Assert.Equal(new[] { recording.Start, recording.Stop }, ui.Run(() => new[] { dialog.LoopStartTime, dialog.LoopStopTime }));
                }
                finally
                {
                    ui.Run(() => dialog.Dispose());
                }
            }
        }
    }
}
