/*
 * Shows a list of search results as timestamps, with optional thumbnails, and passes the result
 * the user clicks to a callback. The constructor fills in placeholders for missing input and sizes
 * the window from a grid computed by calrow. The Load handler then builds the ImageList and one
 * list item per result. A click hands the item's long value to myjt. On closing, the form asks for
 * confirmation unless verw is already set or noresults is set, and it sets IsClosed whenever the
 * close goes ahead.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

#endregion

namespace SolneDor.IVS.ISearch
{
    /// <summary>
    /// Zeigt die Resultate der durchgeführten Bewegungsdetketionssuche an
    /// </summary>
    public class ResultSelectionForm : Form
    {
        /// <summary>
        /// Ressourcenname
        /// </summary>
        public static string RES_NAME = typeof(ISearch).Namespace + ".ISearchResource";

        /// <summary>
        /// Ressourcen
        /// </summary>
        public static ResourceManager Resources = new ResourceManager(RES_NAME, typeof(ISearch).Assembly);
        /// <summary>
        /// Resultate der Suche
        /// </summary>
        public long[] results;
        /// <summary>
        /// Bilder zu den Resultaten
        /// </summary>
        public Image[] resultImages;
        /// <summary>
        /// Bild darstellen
        /// </summary>
        public Action<long> myjt;
        /// <summary>
        /// Zeilen die dargestellt werden
        /// </summary>
        public int row;
        /// <summary>
        /// Spalten die dargestellt werden
        /// </summary>
        public int column;
        /// <summary>
        /// Wurden keine Resultate gefunden
        /// </summary>
        private bool noresults;
        /// <summary>
        /// Ist die Form geschlossen
        /// </summary>
        public bool IsClosed;
        /// <summary>
        /// Ist die Form verworfen
        /// </summary>
        public bool verw; 
        /// <summary>
        /// Reine Ergebnisliste 
        /// </summary>
        /// <param name="results">Reine Ergebnisliste </param>
        /// <param name="titel">Titel der Überschrift</param>
        public ResultSelectionForm(Action<long> cb, long[] results, Image[] resultImages, string titel)
        {
            Text = titel;
            myjt = cb;
            // A null result array becomes a single entry with value 0, and noresults records this
            // so the form shows label1 instead of the list and closes without asking.
            if (results == null)
            {
                this.results = new long[1];
                this.results[0] = 0;
                noresults = true;
            }
            else
            {
                this.results = results;
            }
            // Null images become one blank 40x30 bitmap so Load has an image at index 0; because
            // it is wider than tall, it selects the landscape 128x96 thumbnail size.
            if (resultImages == null)
            {
                this.resultImages = new Image[1];
                this.resultImages[0] = new Bitmap(40, 30);
            }
            else
            { 
                this.resultImages = resultImages;
            }
            InitializeComponent();
            // calrow uses row and column as running counters that start at zero, so it must run
            // after results is final and only once per instance.
            calrow(this.results.Length);
            // Width is 240 per column clamped to 200..1024, and height is 155 per row clamped to
            // 100..768. For example, five results give 3 columns and 2 rows, so the window is
            // 720x310.
            Size = new Size(Math.Max(200, Math.Min(column * 240, 1024)), Math.Max(100, Math.Min(row * 155, 768)));
            // Height is capped again at 400, so four rows (620) become 400 and the rest scrolls.
            Size = new Size(Width, Math.Min(Height, 400));
            if (noresults)
            {
                listView1.Visible = false;
                label1.Visible = true;
            }
        }

        /// <summary>
        /// Berechnet wieviele Zeilen und Spalten benötigt werden um die Ergebnisse anzuzeigen
        /// </summary>
        /// <param name="count">Anzahl der Resultate</param>
        private void calrow(int count)
        {
            // Adds a column, then a row, until the grid holds count, so columns equal rows or
            // exceed them by one. Tracing count 5: c1, r1; c2 (2<5), r2; c3 gives 6≥5 and stops,
            // leaving 3 columns and 2 rows. With count 0 the loop never runs and the window falls
            // to its minimum of 200x100.
            while (row * column < count)
            {
                column++;
                // Breaking right after the column step stops row from growing once the wider grid
                // suffices; for count 2 this ends at 1 row and 2 columns.
                if (row * column >= count)
                {
                    break;
                }
                row++;
            }
        }

        /// <summary>
        /// Form wird geladen und ein ImageList wird erstellt falls die Bilder den Suchresultaten übergeben wurden
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ResultSelectionForm_Load(object sender, EventArgs e)
        {
            // The thumbnail box is chosen from the first image's orientation only; resizeImage
            // fits every other image into that same box.
            listView1.LargeImageList = new ImageList();
            if (resultImages != null)
            {
                if (resultImages.Length > 0)
                {
                    if (resultImages[0] != null)
                    {
                        // An image narrower than it is tall counts as portrait and gets a 96x128
                        // box.
                        if (resultImages[0].Width < resultImages[0].Height)
                        {
                            listView1.LargeImageList.ImageSize = new Size(96, 128);
                        }
                        else
                        {
                            listView1.LargeImageList.ImageSize = new Size(128, 96);
                        }
                    }
                    else
                    {
                        listView1.LargeImageList.ImageSize = new Size(128, 96);
                    }
                }
                else
                {
                    listView1.LargeImageList.ImageSize = new Size(128, 96);
                }
            }
            else
            {
                listView1.LargeImageList.ImageSize = new Size(128, 96);
            }

            listView1.LargeImageList.ColorDepth = ColorDepth.Depth24Bit;

            // Images are matched to results by index, so resultImages[i] belongs to results[i].
            for (int i = 0; i < results.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                // The text is the date from TimeUtils, while the raw long is kept in Tag so the
                // click handler need not parse the text back.
                item.Text = TimeUtils.LongToDateTime(results[i]).ToString();
                item.Tag = results[i];
                item.SubItems.Add("");
                // If there is no usable image for index i, the exception is swallowed and the item
                // is added without an ImageIndex. This happens when the array is shorter (index
                // out of range) or the entry is null (resizeImage reads Width).
                try
                {
                    listView1.LargeImageList.Images.Add(resizeImage(resultImages[i], listView1.LargeImageList.ImageSize));
                    // Images are appended only on success, so the last index is this item's image
                    // even if earlier items failed.
                    item.ImageIndex = listView1.LargeImageList.Images.Count - 1;
                }
                catch (Exception ex)
                {
                    String msg = ex.Message;
                }

                listView1.Items.Add(item);
            }
            // Raises the form and processes pending messages so the items paint, then blocks the
            // UI thread for 2000 ms.
            BringToFront();
            Application.DoEvents();
            Thread.Sleep(2000);
            // A null first image turns off previews: the menu item is disabled and the view
            // switches to List. Otherwise the view stays LargeIcon with the item checked as set in
            // InitializeComponent.
            if (resultImages != null && resultImages.Length > 0)
            {
                if (resultImages[0] == null)
                {
                    bildvorschauToolStripMenuItem.Enabled = false;
                    bildvorschauToolStripMenuItem.Checked = false;
                    listView1.View = View.List;
                }
            }
        }

        /// <summary>
        /// Verkleinert das Bild auf die gewünschte Grösse ohne das Bildverhältnis zu verändern
        /// </summary>
        /// <param name="imgToResize">Zu verkleinerndes Bild</param>
        /// <param name="size">Zielgrösse</param>
        /// <returns>Verkleinertes Bild</returns>
        private static Image resizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent;
            float nPercentW;
            float nPercentH;

            // The smaller of the two ratios becomes the scale, so both sides fit and the aspect
            // ratio is kept. For a 640x480 image in 128x96, both ratios are 0.2, giving 128x96.
            // For 480x640, the ratios are 0.267 and 0.15, so 0.15 is used, giving 72x96.
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
            }
            else
            {
                nPercent = nPercentW;
            }
            // The int cast truncates, so the result can be one pixel smaller than the exact scaled
            // size.
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // The new bitmap belongs to the caller, here the ImageList. Only the Graphics object
            // is disposed; the source image is left untouched.
            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            return b;
        }

        /// <summary>
        /// Listenitem selektiert
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Eventargs</param>
        private void listView1_Click(object sender, EventArgs e)
        {
            // Only the first selected item is used.
            if (listView1.SelectedItems != null && listView1.SelectedItems.Count > 0)
            {
                ListViewItem item = listView1.SelectedItems[0];
                // The long stored in Load is used directly. The fallback parses the display text
                // back through DateTime.Parse and TimeUtils, which depends on the current
                // culture's date format matching ToString.
                if (item.Tag != null && item.Tag is long)
                {
                    myjt((long)item.Tag);
                }
                else
                {
                    myjt(TimeUtils.DateTimeToLong(DateTime.Parse(listView1.SelectedItems[0].Text)));
                }
            }
        }

        /// <summary>
        /// Schliessevent 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void ResultSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // There are three paths. With results and verw unset, the user is asked. With verw set
            // by the close button or an earlier Yes, the form closes silently. With no results, it
            // closes and both flags are set.
            if (!noresults)
            {
                if (!verw)
                {
                    string quest = Resources.GetString("StringCloseResults");
                    string title = Resources.GetString("StringReallyClose");
                    DialogResult dr = Utilities.ShowQuestion(quest, title, false);
                    // Yes sets both flags and returns with e.Cancel left false, so closing
                    // proceeds; any other answer cancels the close.
                    if (dr == DialogResult.Yes)
                    {
                        IsClosed = true;
                        verw = true;
                        return;
                    }
                    e.Cancel = true;
                }
                else
                {
                    IsClosed = true;
                }
            }
            else
            {
                IsClosed = true;
                verw = true;
            }
        }

        /// <summary>
        /// Close Button wurde geklickt
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Setting verw before Close makes FormClosing skip the confirmation question.
            verw = true;
            Close();
        }

        /// <summary>
        /// Ohne Bildvorschau selektiert
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void ohneBildvorschauToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Mit Bildvorschau selektiert
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void bildvorschauToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check state is toggled by hand and the view switches between List (text only)
            // and LargeIcon (thumbnails).
            if (bildvorschauToolStripMenuItem.Checked)
            {
                bildvorschauToolStripMenuItem.Checked = false;
                listView1.View = View.List;
            }
            else
            {
                bildvorschauToolStripMenuItem.Checked = true;
                listView1.View = View.LargeIcon;
            }
        }

        /// <summary>
        /// Testmethode
        /// </summary>
        public ResultSelectionForm()
        {
            // Only builds the controls; results, images and the callback are left unset.
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">Bool für Verwendung von managed resources</param>
        protected override void Dispose(bool disposing)
        {
            // The components container, which holds the context menu, is disposed only on explicit
            // disposal, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisiert das Form
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ResultSelectionForm));
            listView1 = new ListView();
            contextMenuStrip1 = new ContextMenuStrip(components);
            bildvorschauToolStripMenuItem = new ToolStripMenuItem();
            label1 = new Label();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(listView1, "listView1");
            listView1.BackColor = SystemColors.Control;
            listView1.BackgroundImageTiled = true;
            listView1.ContextMenuStrip = contextMenuStrip1;
            listView1.Name = "listView1";
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.Click += listView1_Click;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { bildvorschauToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // bildvorschauToolStripMenuItem
            // 
            bildvorschauToolStripMenuItem.Checked = true;
            bildvorschauToolStripMenuItem.CheckState = CheckState.Checked;
            bildvorschauToolStripMenuItem.Name = "bildvorschauToolStripMenuItem";
            resources.ApplyResources(bildvorschauToolStripMenuItem, "bildvorschauToolStripMenuItem");
            bildvorschauToolStripMenuItem.Click += bildvorschauToolStripMenuItem_Click;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // ResultSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(listView1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;

            Name = "ResultSelectionForm";
            ShowIcon = false;
            Load += ResultSelectionForm_Load;
            FormClosing += ResultSelectionForm_FormClosing;
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        /// <summary>
        /// Containerklasse holt Resourcen
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Resultate der bewegungsdetektionssuche
        /// </summary>
        private ListView listView1;
        /// <summary>
        /// Contextmenüstrip
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Bildvorschau selektiert
        /// </summary>
        private ToolStripMenuItem bildvorschauToolStripMenuItem;
        /// <summary>
        /// Text
        /// </summary>
        private Label label1;

        #endregion
    }
}
