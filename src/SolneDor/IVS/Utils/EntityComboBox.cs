/*
 * Offers a drop-down list of entities with icons by wrapping a private owner-drawn ComboBox,
 * EComboBox, whose items are the IEntity objects themselves. Entities enter through the AddEntity
 * methods, which call addEntity. addEntity loads the entity's icons into a three-slot image list
 * and inserts the entity in comparer order. OnDrawItem then draws each item's name and, when an
 * icon is loaded, the normal, disabled or unavailable variant chosen from the parent checks.
 * Selection can be read or set as an index, an entity or an entity ID, and index changes are
 * passed on through SelectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using log4net;
using System.ComponentModel;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
namespace SolneDor.IVS.Utils
{
    public class EntityComboBox : UserControl
    {
        private EComboBox combobox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        public EntityComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// Builds the inner combo box sorted by EntityComparer, drawing icons in 16-pixel rows, and
        /// forwards its SelectedIndexChanged to SelectionChanged.
        /// </summary>
        private void InitializeComponent()
        {
            EntityComparer comp = new EntityComparer();
            combobox = new EComboBox();
            this.SuspendLayout();

            combobox.Comparer = comp;
            combobox.Dock = System.Windows.Forms.DockStyle.Fill;
            combobox.DrawMode = DrawMode.OwnerDrawFixed;
            combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            combobox.ImageResolution = 16;
            combobox.ItemHeight = 16;
            combobox.Location = new System.Drawing.Point(0, 0);
            combobox.Name = "combobox";
            combobox.Size = new System.Drawing.Size(320, 22);
            combobox.SortByComparer = true;
            combobox.TabIndex = 0;
            combobox.TextForEntity = null;
            combobox.UseIcons = true;
            combobox.SelectedIndexChanged += fireSelectionChanged;

            this.Controls.Add(this.combobox);
            this.Name = "EntityComboBox";
            this.Size = new System.Drawing.Size(320, 24);
            this.ResumeLayout(false);

        }
        #endregion

        #region Events
        private EventHandler _selectionChanged;
        /// <summary>
        /// Both accessors are synchronized on this instance, so handlers can be added or removed
        /// from several threads without one being lost.
        /// </summary>
        public event EventHandler SelectionChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{_selectionChanged += value;} 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove{_selectionChanged -= value;} 
        }
        /// <summary>
        /// The sender passed on is the inner combo box, not this control.
        /// </summary>
        protected void fireSelectionChanged(object sender, EventArgs args)
        {
            if (_selectionChanged!=null)
                _selectionChanged(sender,args);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Sets the size requested from the server for images loaded after the change; icons that
        /// are already loaded are not fetched again.
        /// </summary>
        public int ImageResolution
        {
            get { return combobox.ImageResolution; }
            set { combobox.ImageResolution = value; }
        }
        public bool Sorted
        {
            get { return combobox.SortByComparer; }
            set { combobox.SortByComparer = value; }
        }
        /// <summary>
        /// A new comparer affects only later inserts; items already in the list keep their order.
        /// </summary>
        public IComparer Comparer
        {
            get { return combobox.Comparer; }
            set { combobox.Comparer = value; }
        }
        public int SelectedIndex
        {
            get { return combobox.SelectedIndex; }
            // Values at or beyond the item count are ignored. A value of -1 clears the selection,
            // and the ComboBox rejects values below -1 with an exception.
            set { if (value < combobox.Items.Count) combobox.SelectedIndex = value; }
        }
        public IEntity SelectedItem
        {
            get { return combobox.SelectedItem as IEntity; }
            set { combobox.SelectedItem = value; }
        }
        public long SelectedEntityID
        {
            // Returns -1 when nothing is selected or when the selection is not an entity.
            get
            {
                if (combobox.SelectedItem == null)
                    return -1L;
                if (SelectedItem != null)
                    return SelectedItem.ID;
                return -1L;
            }
            set
            {
                // Selects the first item with this ID; if none matches, both the selection and the
                // shown text are cleared.
                foreach (IEntity entity in combobox.Items)
                {
                    if (entity.ID == value)
                    {
                        SelectedItem = entity;
                        return;
                    }
                }
                SelectedIndex = -1;
                combobox.Text = "";

            }
        }
        public void Clear()
        {
            combobox.Items.Clear();
        }
        /// <summary>
        /// Tests whether the passed entity is contained in the combo box
        /// </summary>
        public bool Contains(IEntity entity)
        {
            // Compares objects with Equals, whereas the long overload matches by ID.
            return combobox.Items.Contains(entity);
        }

        /// <summary>
        /// Tests whether the entity with the passed id is contained in the combo box
        /// </summary>
        public bool Contains(long id)
        {
            foreach (IEntity entity in combobox.Items)
                if (entity.ID == id)
                    return true;
            return false;
        }

        public void RemoveAll()
        {
            combobox.Items.Clear();
            combobox.Refresh();
        }
        public void Remove(IEntity entity)
        {
            if (combobox.Items.Contains(entity))
            {
                combobox.Items.Remove(entity);
                combobox.Refresh();
            }
        }
        public void Remove(long id)
        {
            // Only the first item with this ID is removed.
            IEntity entity = null;
            foreach (IEntity ie in combobox.Items)
                if (ie.ID == id)
                {
                    entity = ie;
                    break;
                }
            if (entity != null)
                Remove(entity);
        }
        public void AddEntity(IEntity entity)
        {
            // ShowOnlyEnabled is applied only here; AddEntities and AddEntitiesGeneric add every
            // entity they are given.
            if (ShowOnlyEnabled && !entity.Enabled)
                return;
            combobox.addEntity(entity);
        }
        public void AddEntities(ArrayList list)
        {
            foreach (IEntity entity in list)
            {
                combobox.addEntity(entity);
            }
        }
        public void AddEntitiesGeneric(IEnumerable<IEntity> list)
        {
            foreach (IEntity entity in list)
            {
                combobox.addEntity(entity);
            }
        }
        /// <summary>
        /// Returns the entity count
        /// </summary>
        public int EntityCount
        {
            get
            {
                return combobox.Items.Count;
            }
        }
        public IEnumerable<IEntity> Entities
        {
            // Enumerated lazily from the live item collection, skipping any item that is not an
            // IEntity.
            get
            {
                foreach (object o in combobox.Items)
                    if (o is IEntity)
                        yield return (IEntity)o;
            }
        }
        #endregion
        private bool _showOnlyEnabled;

        public bool ShowOnlyEnabled
        {
            get { return _showOnlyEnabled; }
            set { _showOnlyEnabled = value; }
        }
        /// <summary>
        /// Extension of the ComboBox Control which draws entities
        /// with their icons.
        /// </summary>
        private class EComboBox : ComboBox
        {
            #region Class members
            private const string _class = "EComboBox";
            private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            #endregion

            #region Members
            private const int IMG_SIZE = 16;
            private const int X_GAP_1 = 5;
            private const int X_GAP_2 = 10;
            /// <summary>
            /// Maps a media ID to the index of its normal icon in _list, with the disabled and
            /// unavailable icons at the next two indexes.
            /// </summary>
            private Dictionary<long, int> _idToIndex;
            private ImageList _list;
            private SolneDor.IVS.Globals.Func<IEntity, string> _text;

            /// <summary>
            /// Size requested from the image helper; _list itself stays at 16 by 16, and ImageList
            /// scales each added image to that size.
            /// </summary>
            private int _imgRes = 16; // image resolution
            private bool _useIcons = true;
            private IComparer _comp  = new EntityComparer();
            private bool _sort = true;
            #endregion

            #region Constructor

            /// <summary>
            /// Constructor
            /// </summary>
            public EComboBox()
            {
                _idToIndex = new Dictionary<long, int>();
                _list = new ImageList();
                // The image size matches the item height, so one icon fills one row.
                _list.ImageSize = new Size(IMG_SIZE, IMG_SIZE);
                _list.ColorDepth = ColorDepth.Depth32Bit;
                _imgRes = IMG_SIZE;
                DropDownStyle = ComboBoxStyle.DropDownList;
                ItemHeight = IMG_SIZE;
                // With owner drawing, OnDrawItem is responsible for painting every item.
                DrawMode = DrawMode.OwnerDrawFixed;
            }
            #endregion

            #region Properties
            /// <summary>
            /// Resolution of images in drop-down list
            /// </summary>
            public int ImageResolution
            {
                get { return _imgRes; }
                set { _imgRes = value; }
            }

            public bool UseIcons
            {
                get { return _useIcons; }
                set { _useIcons = value; }
            }
            /// <summary>
            /// Tells if the combo box should be sorted by the comparer.
            /// </summary>
            public bool SortByComparer
            {
                get { return _sort; }
                set { _sort = value; }
            }
            public IComparer Comparer
            {
                get { return _comp; }
                set { _comp = value; }
            }
            /// <summary>
            /// Allows the creation of ComboBox entries that contain parent object
            /// names or other text in the item.
            /// </summary>
            public SolneDor.IVS.Globals.Func<IEntity, string> TextForEntity
            {
                get { return _text; }
                set { _text = value; }
            }
            #endregion

            #region Public methods
            /// <summary>
            /// Adds an entity to the combo box.
            /// </summary>
            public void addEntity(IEntity entity)
            {
                _log.Debug("[EComboBox.addEntity] " + entity);
                // Icons are loaded even when UseIcons is off, so they are already there if icons
                // are switched on later.
                getImage(entity);
                if (SortByComparer)
                {
                    // A linear scan finds the first item that the new entity does not exceed, so
                    // the entity goes before existing equal items. Example: with items A and C,
                    // inserting B gives a positive Compare(B, A) and a non-positive Compare(B, C),
                    // so idx ends at 1 and B goes between them.
                    int idx = 0;
                    int count = Items.Count;
                    while (idx < count)
                    {
                        if (_comp.Compare(entity, Items[idx]) <= 0)
                            break;
                        idx++;
                    }
                    // An index equal to the count means the entity sorts after every item, so it
                    // is appended.
                    if (idx < Items.Count)
                        Items.Insert(idx, entity);
                    else
                        Items.Add(entity);
                }
                else
                    Items.Add(entity);
            }
            #endregion

            #region auxiliaries
            protected string getText(IEntity entity)
            {
                // A custom TextForEntity takes precedence over the plain entity name.
                if (_text != null)
                    return _text(entity);
                return entity.Name;
            }
            /// <summary>
            /// Fetches an image for an entity from the server
            /// and adds it to the object's image list.
            /// </summary>
            protected void getImage(IEntity entity)
            {
                _log.Debug("[EComboBox.getImage] " + entity);
                // Negative media IDs have no icon; zero passes this test but is skipped below, so
                // only positive IDs load images.
                if (entity.MediaID < 0)
                    return;
                if (!_idToIndex.ContainsKey(entity.MediaID))
                {
                    long id = entity.MediaID;
                    if (id > 0 && !_idToIndex.ContainsKey(id))
                    {
                        // All three variants are requested before the normal image is checked.
                        Image image = ImageBlobHelper.GetImage(entity.InstallationID, id, _imgRes);
                        Image disabledImage = ImageBlobHelper.GetDisabledImage(entity.InstallationID, id, _imgRes);
                        Image unavailableImage = ImageBlobHelper.GetUnavailableImage(entity.InstallationID, entity.MediaID, _imgRes);
                        // Without the normal image nothing is registered, so a later call for the
                        // same media asks the server again.
                        if (image == null)
                        {
                            _log.Warn("Could not get image " + id);
                            return;
                        }
                        _list.Images.Add(image);
                        // The next two adds must follow directly so that OnDrawItem's offsets of 1
                        // and 2 reach the disabled and unavailable icons.
                        _idToIndex[id] = _list.Images.Count - 1;
                        // A missing variant is replaced by the normal image so that the three-slot
                        // layout still holds.
                        if (disabledImage == null)
                        {
                            _log.Warn("Could not get disabled image " + id);
                            _list.Images.Add(image);
                        }
                        else
                            _list.Images.Add(disabledImage);
                        if (unavailableImage == null)
                        {
                            _log.Warn("Could not get unavailable image " + id);
                            _list.Images.Add(image);
                        }
                        else
                            _list.Images.Add(unavailableImage);
                    }
                }
            }
            /// <summary>
            /// Adds an image to the object's image list associated with a certain media ID
            /// </summary>
            protected void addImage(long id, Image img)
            {
                // Appends a single image and maps the ID to it; unlike getImage, it adds no
                // disabled or unavailable variants alongside it.
                _list.Images.Add(img);
                _idToIndex[id] = _list.Images.Count - 1;
            }
            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                _log.Debug("[EComboBox.OnDrawItem] " + e);
                // An index of -1 occurs when the closed box has no selection; such calls, like
                // indexes outside the list, draw nothing.
                if (e.Index < 0 || e.Index >= Items.Count)
                    return;
                IEntity entity = Items[e.Index] as IEntity;
                // Items that are not entities get the default drawing.
                if (entity == null)
                {
                    _log.Warn("[EComboBox.OnDrawItem] Could not get entity [ " + Items[e.Index] + " ]");
                    base.OnDrawItem(e);
                    return;
                }
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                e.DrawBackground();
                e.DrawFocusRectangle();
                Rectangle r = e.Bounds;
                Size s = _list.ImageSize;
                // The brush takes the item's foreground colour, which differs for a selected row,
                // and the using block disposes it after drawing.
                using (Brush clearBrush = new SolidBrush(e.ForeColor))
                {
                    try
                    {
                        // Default case: no icon
                        if (entity.MediaID < 0 || !_useIcons)
                        {
                            // Text starts at X_GAP_1, 5 pixels, with no space left for an icon.
                            e.Graphics.DrawString(entity.Name, e.Font, clearBrush, X_GAP_1, r.Top);
                        }
                        else if (!_useIcons || !_idToIndex.ContainsKey(entity.MediaID))
                        {
                            // The media is set but its icon isn't loaded, so the text is shifted
                            // to 5 + 16 + 10 = 31 pixels to line up with rows that have icons.
                            e.Graphics.DrawString(entity.Name, e.Font, clearBrush, X_GAP_1 + IMG_SIZE + X_GAP_2, r.Top);
                        }
                        // else there's an icon
                        else
                        {
                            // The offset picks the variant: 1 when some parent is disabled, 2 when
                            // all parents are enabled but the error check returns nonzero,
                            // otherwise 0. Example: media mapped to 6 draws image 6, 7 or 8.
                            int offset = 0;
                            if (!CoreServiceHelper.AreAllParentsEnabled(entity))
                                offset = 1;
                            else
                              if (CoreServiceHelper.AreAllParentsWithoutError(entity) != 0)
                                offset = 2;
                            _list.Draw(e.Graphics, X_GAP_1, r.Top, _idToIndex[entity.MediaID]+offset);
                            e.Graphics.DrawString(entity.Name, e.Font, clearBrush, X_GAP_1 + IMG_SIZE + X_GAP_2, r.Top);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception raised while drawing is logged, and the default drawing is
                        // used instead.
                        _log.Warn("[EComboBox.OnDrawItem]", ex);
                        base.OnDrawItem(e);
                    }
                }
            }
            #endregion
        }
    }
}
