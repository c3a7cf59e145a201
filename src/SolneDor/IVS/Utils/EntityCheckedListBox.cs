/*
 * Shows a set of entities as a checkable, sorted list, with one ListView item per entity and the
 * entity kept in the item's Tag. Callers fill it with SetEntities or its generic variants, which
 * rebuild the items and the icon list. createItem and updateItem work out each item's text and
 * icon, choosing among three images that getImage stores side by side for each media ID. While
 * UpdateEntities is on, onIVSEvent follows entity change events and removes or refreshes matching
 * items. Checks can be set by entity or by ID and read back, and each check change is passed on
 * through CheckChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using log4net;
using System.Reflection;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies;
using System.Drawing;
using System.ComponentModel;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// Every item's Tag is expected to be an IEntity, because several methods cast it directly and
    /// would throw on any other tag.
    /// </summary>
    public class EntityCheckedListBox : UserControl
    {
        #region Member
        private const string _class = "EntityCheckedListBox";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Members
        private const int IMG_SIZE = 16;
        private bool _updateEntities;
        /// <summary>
        /// Maps a media ID to the image list index of its normal icon, with the disabled and
        /// unavailable icons at the next two indexes. SetEntities clears it together with the image
        /// list, since the old indexes would point into the discarded list.
        /// </summary>
        private Dictionary<long, int> _idToImageIndex;
        /// <summary>
        /// A single delegate instance is kept so that UpdateEntities and Dispose can remove exactly
        /// the handler that was added.
        /// </summary>
        private IVSEventHandler _ivsEventHandler;
        private ListViewItemComparer _listviewComparer;
        /// <summary>
        /// Optional text builder; when it is null, getText falls back to the installation-formatted
        /// name.
        /// </summary>
        private SolneDor.IVS.Globals.Func<IEntity, string> _text;
        private ListView listView;
        private ColumnHeader columnHeader1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        #endregion
        public EntityCheckedListBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Reading Handle forces the control's window handle to be created during construction,
            // before the control is shown.
            _log.Debug(Handle);
            
            _idToImageIndex = new Dictionary<long, int>();
            _ivsEventHandler = new IVSEventHandler(onIVSEvent);
            _listviewComparer = new ListViewItemComparer();
            // Items are ordered by comparing their tags; SetComparer replaces this tag comparer
            // later.
            _listviewComparer.TagComparer = new EntityComparer();
            // ItemChecked also fires for changes made in code, so SetEntities, CheckAll,
            // UnCheckAll and SetCheckedEntities raise CheckChanged for each item whose state
            // changes.
            listView.ItemChecked += fireCheckedChanged;
            listView.ListViewItemSorter = _listviewComparer;
        }
        public bool UpdateEntities
        {
          get
          {
            return _updateEntities;
          }
          // Subscribes or unsubscribes the same delegate. Setting true twice adds it twice, so
          // each event is handled twice, and a single false then removes only one of the two.
          set
          {
            _updateEntities = value;
            if (_updateEntities)
            {
              CoreServiceHelper.OnEntityChanged += _ivsEventHandler;
            }
            else
            {
              CoreServiceHelper.OnEntityChanged -= _ivsEventHandler;
            }
          }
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
                // Detaches from the static event so the helper no longer refers to this control;
                // removing a handler that was never added has no effect.
                CoreServiceHelper.OnEntityChanged -= _ivsEventHandler;
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EntityCheckedListBox));
          this.listView = new System.Windows.Forms.ListView();
          this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
          this.SuspendLayout();
          // 
          // listView
          // 
          this.listView.AccessibleDescription = resources.GetString("listView.AccessibleDescription");
          this.listView.AccessibleName = resources.GetString("listView.AccessibleName");
          this.listView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listView.Alignment")));
          this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listView.Anchor")));
          this.listView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listView.BackgroundImage")));
          this.listView.CheckBoxes = true;
          this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
          this.listView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listView.Dock")));
          this.listView.Enabled = ((bool)(resources.GetObject("listView.Enabled")));
          this.listView.Font = ((System.Drawing.Font)(resources.GetObject("listView.Font")));
          this.listView.FullRowSelect = true;
          this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
          this.listView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listView.ImeMode")));
          this.listView.LabelWrap = ((bool)(resources.GetObject("listView.LabelWrap")));
          this.listView.Location = ((System.Drawing.Point)(resources.GetObject("listView.Location")));
          this.listView.Name = "listView";
          this.listView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listView.RightToLeft")));
          this.listView.Size = ((System.Drawing.Size)(resources.GetObject("listView.Size")));
          this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
          this.listView.TabIndex = ((int)(resources.GetObject("listView.TabIndex")));
          this.listView.Text = resources.GetString("listView.Text");
          this.listView.View = System.Windows.Forms.View.Details;
          this.listView.Visible = ((bool)(resources.GetObject("listView.Visible")));
          // 
          // columnHeader1
          // 
          this.columnHeader1.Text = resources.GetString("columnHeader1.Text");
          this.columnHeader1.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeader1.TextAlign")));
          this.columnHeader1.Width = ((int)(resources.GetObject("columnHeader1.Width")));
          // 
          // EntityCheckedListBox
          // 
          this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
          this.AccessibleName = resources.GetString("$this.AccessibleName");
          this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
          this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
          this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
          this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
          this.Controls.Add(this.listView);
          this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
          this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
          this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
          this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
          this.Name = _class;
          this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
          this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
          this.ResumeLayout(false);

        }
        #endregion

        
        /// <summary>
        /// Matches events by ID alone, ignoring the installation. For a deletion, the first
        /// matching item is removed. For a change or status change, the first matching item is
        /// reloaded through updateItem with a fresh copy. An empty list returns at once, so events
        /// that arrive before SetEntities do nothing.
        /// </summary>
        private void onIVSEvent(IVSEventArgs args)
        {
            if (this.listView == null || this.listView.Items.Count == 0)
                return;
            if (args.Type == EventType.EntityDeleted)
            {
                ListViewItem itemToRemove = null;
                // The item is found first and removed after the loop, because removing it inside
                // the foreach would change the collection being enumerated.
                foreach (ListViewItem item in this.listView.Items)
                {
                    if (((IEntity)item.Tag).ID == args.SourceID)
                    {
                        itemToRemove = item;
                        break;
                    }
                }
                if(itemToRemove != null)
                    this.listView.Items.Remove(itemToRemove);
            }
            if (args.Type == EventType.EntityChanged || args.Type == EventType.EntityStatusChanged)
            {
                foreach (ListViewItem item in this.listView.Items)
                {
                    if (((IEntity)item.Tag).ID == args.SourceID)
                    {
                        this.updateItem(item, false);
                        break;
                    }
                }
            }
        }
        private void updateItem(ListViewItem item, bool tagIsUptodate)
        {
            // A call from another thread is re-posted through Utilities.Invoke with the same
            // arguments and then returns, so only the re-posted call touches the item.
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(
                    new SolneDor.IVS.Globals.Action<ListViewItem, bool>(updateItem), item, tagIsUptodate);
                return;
            }
            IEntity entity = item.Tag as IEntity;
            if (entity==null)
                return;
            IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(entity.InstallationID);
            // With a stale tag, the current copy is fetched from the user tree; if the proxy has
            // none, the item keeps its old tag, text and icon.
            if (!tagIsUptodate)
            {
                entity = proxy.GetLocalEntityCopy(TreeType.User, entity.ID);
                if (entity == null)
                    return;
            }
            // Makes sure this media ID's three icons are loaded before its index is looked up
            // below.
            getImage(entity);
            item.Tag = entity;
            item.Text = getText(entity);
            // Items without media, or whose image failed to load, keep their previous ImageIndex.
            // Example: if the media maps to 3, the item shows 3, shows 4 when some parent is
            // disabled, or shows 5 when all parents are enabled but the error check returns a
            // negative value.
            if (entity.MediaID > 0 && _idToImageIndex.ContainsKey(entity.MediaID))
            {
                int idx = _idToImageIndex[entity.MediaID];
                if (!proxy.AreAllParentsEnabled(entity.ID, true))
                    idx = _idToImageIndex[entity.MediaID] + 1;
                else
                    if (proxy.AreAllParentsWithoutError(entity.ID, true) < 0)
                        idx = _idToImageIndex[entity.MediaID] + 2;
                item.ImageIndex = idx;
            }
        }
        
        /// <summary>
        /// A null comparer restores the default EntityComparer.
        /// </summary>
        public void SetComparer(IComparer comparer)
        {
            if(comparer!=null)
                _listviewComparer.TagComparer = comparer;
            else
                _listviewComparer.TagComparer = new EntityComparer();
        }
        /// <summary>
        /// Tests whether the passed entity is contained in the list
        /// </summary>
        public bool Contains(IEntity entity)
        {
            return Contains(entity.InstallationID, entity.ID);
        }
        /// <summary>
        /// Tests whether the entity with the passed id is contained in the list
        /// </summary>
        public bool Contains(Guid installationID, long id)
        {
            // Matches both installation and ID, unlike RemoveEntity and SetCheckedEntities, which
            // compare the ID only.
            foreach (var item in listView.Items)
            {
                IEntity e = (IEntity)((ListViewItem)item).Tag;
                if (installationID.Equals(e.InstallationID) && id == e.ID)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Allows the creation of list entries that contain parent object
        /// names or other text in the item.
        /// </summary>
        public SolneDor.IVS.Globals.Func<IEntity,string> TextForEntity
        {
            get { return _text; }
            set { _text = value; }
        }
        #region Resizing events
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A width of -2 lets the ListView auto-size its only column, so the text column
            // follows each resize of the control.
            listView.Columns[0].Width = -2;
        }
        #endregion
        #region Set Entities
        /// <summary>
        /// this method is used to set all entities inputbox with their status
        /// </summary>
        public void SetEntitiesGeneric(List<IEntity> allEntities, List<IEntity> checkedEntities)
        {
            SetEntitiesGeneric(allEntities, checkedEntities, false);
        }

        /// <summary>
        /// this method is used to set all entities inputbox with their status
        /// it'll show only enabled device, if showOnlyEnabled=true
        /// </summary>
        public void SetEntitiesGeneric(List<IEntity> allEntities, List<IEntity> checkedEntities, bool showOnlyEnabled)
        {
            // Copies both lists into ArrayLists; a null list throws here, before anything has been
            // cleared.
            SetEntities(new ArrayList(allEntities.ToArray()), new ArrayList(checkedEntities.ToArray()), showOnlyEnabled);
        }
        /// <summary>
        /// this method is used to get all entities in inputbox
        /// </summary>
        public List<IEntity> GetEntitiesGeneric()
        {
            List<IEntity> list = new List<IEntity>();
            foreach (ListViewItem item in this.listView.Items)
            {
                // A tag that isn't an IEntity becomes a null entry instead of being skipped.
                list.Add(item.Tag as IEntity);
            }

            return list;
        }
        public List<IEntity> GetCheckedEntitiesGeneric()
        {
            List<IEntity> list = new List<IEntity>();
            foreach (ListViewItem item in this.listView.Items)
            {
                if (item != null && item.Checked)
                {
                    list.Add(item.Tag as IEntity);
                }
            }

            return list;
        }

        /// <summary>
        /// this method is used to replace an entity in inputbox
        /// </summary>
        public void UpdateEntity(IEntity entity)
        {
            // The entity is removed by ID and added back as a new item, so it is unchecked
            // afterwards whatever its earlier state was.
            if (entity != null)
            {
                RemoveEntity(entity);
                AddEntity(entity);
            }
        }
        /// <summary>
        /// this method is used to remove an entity from inputbox
        /// </summary>
        public void RemoveEntity(IEntity entity)
        {
            ListViewItem itemToRemove = null;
            foreach (ListViewItem item in this.listView.Items)
            {
                // Only the first item with this ID is removed; entity must not be null, since its
                // ID is read for each item.
                if (item != null && item.Tag != null && item.Tag is IEntity && ((IEntity)item.Tag).ID == entity.ID)
                {
                    itemToRemove = item;
                    break;
                }
            }
            if (itemToRemove != null)
                this.listView.Items.Remove(itemToRemove);
        }
        /// <summary>
        /// this method is used to add an entity to inputbox
        /// </summary>
        public void AddEntity(IEntity entity)
        {
            // There is no duplicate check, so adding an entity that is already listed gives it a
            // second item.
            ListViewItem item = this.createItem(entity);
            this.listView.Items.Add(item);
        }
        /// <summary>
        /// this method is used to set all entities inputbox with their status
        /// </summary>
        public void SetEntities(ArrayList allEntities, ArrayList checkedEntities)
        {
            SetEntities(allEntities, checkedEntities, false);
        }
        private ListViewItem createItem(IEntity entity)
        {
            ListViewItem item = new ListViewItem();
            // The tag is set before updateItem runs, and passing true tells it to use this entity
            // as given instead of reloading it.
            item.Tag = entity;
            updateItem(item, true);
            // The item is unchecked before it joins any ListView, so no ItemChecked event fires
            // here.
            item.Checked = false;
            return item;
        }
        /// <summary>
        /// this method is used to set all entities inputbox with their status
        /// it'll show only enabled device, if showOnlyEnabled=true
        /// </summary>
        public void SetEntities(ArrayList allEntities, ArrayList checkedEntities, bool showOnlyEnabled)
        {
            // A new ImageList replaces the old one and the index map is cleared with it, so icons
            // are loaded again for the new entities.
            this.listView.Items.Clear();
            this.listView.SmallImageList = new ImageList();
            this.listView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            this._idToImageIndex.Clear();
            List<ListViewItem> items = new List<ListViewItem>();
            ListViewItem newItem;
            foreach (IEntity entity in allEntities)
            {
                // With showOnlyEnabled false, every entity is shown; with true, only those whose
                // Enabled is set are shown.
                if(!showOnlyEnabled || entity.Enabled)
                {
                    newItem = createItem(entity);
                    items.Add(newItem);
                }
            }
            this.listView.Items.AddRange(items.ToArray());
            foreach (ListViewItem item in listView.Items)
            {
                // Checked entities are found with the list's Contains, which compares objects with
                // Equals rather than by ID. An entity that is missing from allEntities, or that
                // was filtered out, stays unchecked.
                if (checkedEntities.Contains(item.Tag))
                    item.Checked = true;
            }
            listView.Columns[0].Width = -2;
        }
        /// <summary>
        /// this method is used to get all entities in inputbox
        /// </summary>
        public ArrayList GetEntities()
        {
            // Returns the tags in their current display order.
            ArrayList list = new ArrayList();
            foreach (ListViewItem item in listView.Items)
                list.Add(item.Tag);
            return list;
        }
        /// <summary>
        /// this method is used to get checked entities in inputbox with their status
        /// </summary>
        public ArrayList GetCheckedEntities()
        {
            ArrayList list = new ArrayList();
            foreach (ListViewItem item in listView.Items)
                if(item!=null && item.Checked)
                    list.Add(item.Tag);
            return list;
        }
        /// <summary>
        /// this method is used to check exactly the entities with the passed ids
        /// </summary>
        private void setCheckedEntities(List<long> checkedEntityIDs)
        {
            // Every item is set, so any item whose ID is not listed becomes unchecked. BeginUpdate
            // and EndUpdate hold back repainting while the loop runs. Contains on a List is a
            // linear search, so the cost is items times IDs comparisons.
            listView.BeginUpdate();
            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = checkedEntityIDs.Contains(((IEntity)item.Tag).ID);
            }
            listView.EndUpdate();
        }
        /// <summary>
        /// this method is used to check exactly the entities with the passed ids
        /// </summary>
        public void SetCheckedEntities(IEnumerable<long> checkedEntityIDs)
        {
            setCheckedEntities(new List<long>(checkedEntityIDs));
        }
        /// <summary>
        /// this method is used to check exactly the passed entities
        /// </summary>
        public void SetCheckedEntities(IEnumerable<IEntity> entities)
        {
            // Reduces the entities to their IDs, so an entity from another installation with the
            // same ID also checks the item.
            setCheckedEntities(new List<IEntity>(entities).ConvertAll<long>(delegate(IEntity e) { return e.ID; }));
        }

        /// <summary>
        /// this method is used to check exactly the passed entities
        /// </summary>
        public void SetCheckedEntities(ArrayList checkedEntities)
        {
            List<long> idList = new List<long>();
            foreach (IEntity entity in checkedEntities)
            {
                idList.Add(entity.ID);
            }
            setCheckedEntities(idList);
        }
        
        /// <summary>
        /// this method is used to check all entities in inputbox
        /// </summary>
        public void CheckAll()
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = true;
            }
        }
        /// <summary>
        /// this method is used to uncheck all entities in inputbox
        /// </summary>
        public void UnCheckAll()
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Checked = false;
            }
        }
        /// <summary>
        /// this method is used to refresh text and status of all entities in inputbox
        /// </summary>
        public void UpdateAll()
        {
            // Re-posts itself to the UI thread when it is called from another thread.
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new MethodInvoker(UpdateAll));
                return;
            }

            // Passing true keeps the current tags without reloading them, while text and icon
            // state are still recomputed, including the parent checks made through the proxy.
            foreach (ListViewItem item in listView.Items)
            {
                updateItem(item, true);
            }
        }

        #endregion

        #region Events
        private EventHandler _checkChanged;
        /// <summary>
        /// Both accessors are synchronized on this instance, so handlers can be added or removed
        /// from several threads without one being lost.
        /// </summary>
        public event EventHandler CheckChanged { 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add{_checkChanged += value; } 
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove{_checkChanged -= value; } 
        }
        /// <summary>
        /// Wired to the ListView's ItemChecked, so sender is the ListView and args names the item
        /// whose state changed.
        /// </summary>
        protected void fireCheckedChanged(object sender, ItemCheckedEventArgs args)
        {
            if(_checkChanged!=null)
                Utilities.CallDelegate("[EntityCheckedListBox.fireCheckChanged]",_checkChanged,sender, args);
        }
        #endregion

        #region auxiliaries
        protected string getText(IEntity entity)
        {
            // A custom TextForEntity takes precedence over the default formatted name.
            if (_text != null)
                return _text(entity);
            return CoreServiceHelper.FormatName(entity.InstallationID, entity.Name);
        }
    
        /// <summary>
        /// Fetches an image for an entity from the server and puts it in the list
        /// if it isn't already in the list.
        /// </summary>
        protected void getImage(IEntity entity)
        {
            _log.Debug("[EntityCheckedListBox.getImage] "+entity);
            // Negative media IDs have no icon. Zero passes this test but is skipped below, so only
            // positive IDs load images.
            if (entity.MediaID < 0)
                return;
            if (!_idToImageIndex.ContainsKey(entity.MediaID))
            {
                if (entity.MediaID > 0 && !_idToImageIndex.ContainsKey(entity.MediaID))
                {
                    // All three variants are requested before the normal image is checked.
                    Image image = ImageBlobHelper.GetImage(entity.InstallationID, entity.MediaID, IMG_SIZE);
                    Image disabledImage = ImageBlobHelper.GetDisabledImage(entity.InstallationID, entity.MediaID, IMG_SIZE);
                    Image unavailableImage = ImageBlobHelper.GetUnavailableImage(entity.InstallationID, entity.MediaID, IMG_SIZE);
                    // Without the normal image nothing is registered, so a later call for the same
                    // media asks the server again.
                    if (image == null)
                    {
                        _log.Warn("Could not get image " + entity.MediaID);
                        return;
                    }
                    // The image list exists only after SetEntities has run; this covers AddEntity
                    // or UpdateEntity being called first.
                    if (listView.SmallImageList == null)
                    {
                        listView.SmallImageList = new ImageList();
                        listView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
                    }
                    listView.SmallImageList.Images.Add(image);
                    // The normal image's index is recorded, and the next two adds must follow it
                    // directly so that updateItem's +1 and +2 land on the disabled and unavailable
                    // icons.
                    _idToImageIndex[entity.MediaID] = listView.SmallImageList.Images.Count - 1;
                    // A missing variant is replaced by the normal image so that the three-slot
                    // layout still holds.
                    if (disabledImage == null)
                    {
                        _log.Warn("Could not get disabled image " + entity.MediaID);
                        listView.SmallImageList.Images.Add(image);
                    }
                    else
                        listView.SmallImageList.Images.Add(disabledImage);
                    if (unavailableImage == null)
                    {
                        _log.Warn("Could not get unavailable image " + entity.MediaID);
                        listView.SmallImageList.Images.Add(image);
                    }
                    else
                        listView.SmallImageList.Images.Add(unavailableImage);
                }
            }
        }
        #endregion
    }
}
