using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.ISearch;
using SolneDor.Tests.Cameras;
using SolneDor.Tests.GridLayers;
using SolneDor.Tests.Tiles;
using Xunit;
using RegionType = SolneDor.IVS.Globals.UniversalRegionType.RegionType;

namespace SolneDor.Tests.Search
{
    /// <summary>
    /// The ISearch form over the archive of the stand-in's camera, opened from a grid layer's
    /// menu as 010's GridLayer.MenuClicks.cs opens it, on the program's UI thread.
    /// </summary>
    [Collection("CoreServer")]
    public class SearchFormTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly CameraFixture f;
        private readonly GridUi g;
        private readonly StreamingProtocolType protocol = Configuration.Conf.StreamingProtocol;

        public SearchFormTests(CameraFixture fixture)
        {
            f = fixture;
            g = new GridUi(fixture);
            SearchSetup.UseStreamingPort();
        }

        public void Dispose()
        {
            g.Dispose();
            Configuration.Conf.StreamingProtocol = protocol;
        }

        [Fact]
        public void TheFormsSearchOverTheArchiveHandsItsResultsToTheResultSelection()
        {
            long from = SearchSetup.RecordedAt(-30 * 60 * 1000);
            from -= from % 1000;
            Rectangle digits = SearchSetup.SecondsDigits(f, from + 2000);
            GridLayer layer = g.Open(g.OneCamera(CameraFixture.Entrance));
            // The menu's entry opens the modal form; its callback shows the results.
            IAsyncResult opened = g.Ui.Form.BeginInvoke((MethodInvoker)(() =>
            {
                layer.GetContextMenuEntries();
                layer.PerformContextMenuAction(ILayerContextMenuItemID.ISearch);
            }));
            try
            {
                ISearch form = null;
                CameraFixture.WaitFor(() => (form = g.Ui.Run(() => Application.OpenForms.OfType<ISearch>().FirstOrDefault())) != null, 10000, "the form");
                // The form offers the span from now to the end of the recording; the operator
                // sets it to 20 s of the recording, searches every motion and marks the seconds
                // digits.
                TextBox start = TileUi.Part<TextBox>(form, "textBoxStart"), end = TileUi.Part<TextBox>(form, "textBoxEnd");
                CameraFixture.WaitFor(() => g.Ui.Run(() => end.Text.Length > 0), 15000, "the form's span");
                g.Ui.Run(() =>
                {
                    start.Text = TimeUtils.LongToDateTime(from).ToString();
                    end.Text = TimeUtils.LongToDateTime(from + 20000).ToString();
                    TileUi.Part<RadioButton>(form, "radioButtonSearchApplicationSearchAll").Checked = true;
                    form.AreaOfInterest.Add(new UniversalRegionType(RegionType.Rectangle, digits, 320, 240));
                });
                g.Ui.Form.BeginInvoke((MethodInvoker)(() => TileUi.Part<System.Windows.Forms.Button>(form, "buttonStartSearch").PerformClick()));
                // Without results the form would stop at its message box, still searching.
                CameraFixture.WaitFor(() => g.Ui.Run(() => form.ISearchProgressForm != null && form.ISearchProgressForm.IsDisposed && !form.SearchStarted), 30000, "the search's results");
                g.Ui.Run(() => form.Close());
                g.Ui.Form.EndInvoke(opened);
                long[] found = g.Ui.Run(() => layer.rsf != null && layer.rsf.Visible ? layer.rsf.results : null);
                Assert.NotEmpty(found);
                Assert.All(found, t => Assert.InRange(t, from, from + 20000));
            }
            finally
            {
                g.Ui.Run(() =>
                {
                    // The result selection asks before it closes, unless closed by its button.
                    if (layer.rsf != null)
                        layer.rsf.verw = true;
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                        if (open != g.Ui.Form)
                            open.Close();
                });
            }
        }
    }
}
