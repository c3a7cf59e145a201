/*
 * Manages a list of child entities under one parent entity and lets the user add, copy, edit and
 * delete them. Init fills the page's list from the parent's children in the user tree, and
 * onEntityEvent keeps the list current as entities are added under the parent or deleted. Add and
 * copy prompt for a name until NameValid accepts it, store the new entity through BeginSetEntity,
 * then place it in the user tree through a chain of asynchronous callbacks that ends in
 * onOperationFinished. The fields _entityID and _orgEntityID carry the new entity's ID and, for
 * copies, the original's ID across those callbacks. Subclasses supply the page, the new entity and
 * the prompt strings by overriding the virtual methods.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using log4net;
using System.Reflection;

using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using static SolneDor.IVS.Globals.Configuration;
using SolneDor.IVS.Utils;


namespace SolneDor.IVS.Layers {
    public class SummaryConfigLayer : ConfigLayer {
        /// <summary>
        /// Used as the layer's Name and as the start of every log tag built by getName.
        /// </summary>
        private const string _class = "SummaryConfigLayer";

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private System.ComponentModel.IContainer components;
        protected SummaryConfigPage _page;
        /// <summary>
        /// ID of the entity most recently created by addEntity or copyEntity_Callback_00; the
        /// tree-placement callbacks read it to know which entity to move.
        /// </summary>
        protected long _entityID = -1;
        /// <summary>
        /// ID of the entity being copied, set only when AddNewToUserTree is on, otherwise -1.
        /// addEntity_Callback_01 uses it to choose where to place the result, and
        /// onOperationFinished resets it so a later add is not treated as a copy.
        /// </summary>
        protected long _orgEntityID = -1;
        private bool _addToTree = false;

        protected override string getName() {
            // Builds the log tag, e.g. an entity named Doors gives SummaryConfigLayer<Doors>; with
            // no entity it is the bare class name.
            return _class + (_entity == null ? "" : "<" + _entity.Name + ">");
        }

        public SummaryConfigLayer() {
            InitializeComponent();
            // createPage is virtual and runs here, so a subclass override runs before that
            // subclass's own constructor body and cannot rely on fields it sets. The page must
            // exist before the handlers below are attached.
            _page = createPage();
            _page.bAdd.Click += new EventHandler(page_bAdd_Click);
            _page.bCopy.Click += new EventHandler(page_bCopy_Click);                      
            _page.bEdit.Click += new EventHandler(page_bEdit_Click);
            _page.bDelete.Click += new EventHandler(page_bDelete_Click);           
            // Double-clicking a list entry does the same as the Edit button.
            _page.lbEntities.DoubleClick += new EventHandler(page_bEdit_Click);
            // The Delete key is handled on both the list and the page itself, and both routes go
            // through page_bDelete_Click.
            _page.lbEntities.KeyDown += new KeyEventHandler(page_KeyDown);
            _page.KeyDown += new KeyEventHandler(page_KeyDown);
            AddConfigPage(_page);            
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }		
		
		/// <summary>
		/// Applies the designer resources and sets MustLoadEntity and ShowControlPanel to false for
		/// this layer.
		/// </summary>
		private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SummaryConfigLayer));
            this.SuspendLayout();
            // 
            // pConfig
            // 
            resources.ApplyResources(this.pConfig, "pConfig");
            // 
            // Caption
            // 
            resources.ApplyResources(this.Caption, "Caption");
            // 
            // this
            // 
            this.MustLoadEntity = false;
            this.Name = _class;
            this.ShowControlPanel = false;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}

        public override Error Init(IEntity entity) {
            base.Init(entity);
            string method = "[" + getName() + ".Init]";
            _log.Debug(method + " " + entity);
            // The list is filled from the user-tree copy looked up by the entity's ID, not from
            // the object passed in, and shows that copy's children.
            IEntity localEntity = entMgrProxy.GetLocalEntityCopy(TreeType.User, entity.ID);
            Page.lbEntities.Entities = localEntity.Children;
            return Error.OK;
        }

        /// <summary>
        /// When true, new and copied entities go through addEntity_Callback_01 for a second
        /// placement step; when false, placement ends once the entity is under this layer's entity.
        /// </summary>
        public bool AddNewToUserTree {
            get { return _addToTree; }
            set { _addToTree = value; }
        }

        protected SummaryConfigPage Page {
            get { return _page;  }
        }

        #region pure virtual functions

        /// <summary>
        /// Override to supply a specialised page; it is called once, from the constructor.
        /// </summary>
        protected virtual SummaryConfigPage createPage() {
            return new SummaryConfigPage();
        }

        /// <summary>
        /// Creates a new instance of the entity corresponding to this layer.
        /// Override this function to create a new entity. If not overridden
        /// null is returned.
        /// </summary>
        /// <returns>A new instance of the entity corresponding to this layer</returns>
        protected virtual IEntity createNewEntity() {
            string method = "[" + getName() + ".createNewEntity]";
            _log.Warn(method + " Should be overridden by subclasses");
            // addEntity stops with a warning when this returns null, so a subclass that allows
            // adding must override it.
            return null;
        }

        /// <summary>
        ///  Override this function to create a copy of this entity. If not overridden, 
        ///  a standard copy will be created (using IEntity.Copy)
        /// </summary>
        /// <param name="entity">
        /// Entity to copy.
        /// </param>
        protected virtual IEntity createCopy(IEntity entity) {
            string method = "[" + getName() + ".createCopy]";
            IEntity newEntity = entity.Copy;
            if (newEntity == null) {
                _log.Error(method + " Could not create copy of " + entity);
                return null;
            }
            // The copy gets a fresh ID from NextID for the source's installation, so storing it
            // creates a new entity instead of replacing the original.
            newEntity.ID = CoreServiceHelper.NextID(entity.InstallationID);
            return newEntity;
        }

        /// <summary>
        /// Override this function to obtain alternate strings for the Input() dialog box.
        /// If not overridden the default strings from the resources are used.
        /// </summary>
        /// <returns>An array consisting of three strings: prompt, caption, and default name </returns>
        protected virtual string[] getInputStrings() {
            ResourceManager manager = new ResourceManager(Constants.RES_NAME, typeof(SummaryConfigLayer).Assembly);
            string input1 = manager.GetString("SummaryConfigLayer.Input1");
            string input2 = manager.GetString("SummaryConfigLayer.Input2");
            string defaultName = manager.GetString("SummaryConfigLayer.DefaultName");
            
            // Order matters: callers pass elements 0 and 1 as the dialog's two messages and
            // element 2 as the default name, and both reject arrays whose length is not 3.
            return new string[] { input1, input2, defaultName };
        }
 
        #endregion

        #region callback functions

        protected override void onEntityEvent(IVSEventArgs args) {
            // Entity events can arrive off the UI thread; Invoke re-enters this method on the
            // control's thread before the list is touched.
            if (InvokeRequired) {
                Invoke(new IVSEventHandler(onEntityEvent), args);
                return;
            }
            string method = "[" + getName() + ".onEntityEvent]";
            _log.Debug(method + " args = " + args);

            if (args.Type == EventType.EntityAdded) {
                EntityAddedArgs e = args as EntityAddedArgs;
                // Only entities added directly under this layer's entity are listed; other
                // additions are ignored.
                if (e.ParentID == Entity.ID) {
                    // An entity placed under this layer's entity in the admin tree (as grid
                    // layers are) may not be in the user tree yet.
                    IEntity current = entMgrProxy.GetLocalEntityCopy(TreeType.User, args.SourceID) ?? entMgrProxy.GetLocalEntityCopy(TreeType.Admin, args.SourceID);
                    // The Contains check keeps an entity already in the list from being added a
                    // second time.
                    if (!Page.lbEntities.Contains(current.InstallationID, current.ID)) {
                        Page.lbEntities.AddEntity(current);
                    }
                }
            }
            if (args.Type == EventType.EntityDeleted) {
                // Deletions are removed by installation and ID without checking the parent;
                // deleteEntity depends on this, because it never changes the list itself.
                Page.lbEntities.Remove(args.InstallationID, args.SourceID);
            }            
        }

        protected override void onOperationFinished(Error err) {
            // Clears the copy marker on every finish, successful or not, so the next add starts
            // with _orgEntityID at -1.
            _orgEntityID = -1;
            base.onOperationFinished(err);
        }

        protected virtual void page_bAdd_Click(object sender, EventArgs args) {
            addEntity( );
        }

        protected virtual void addEntity() {
            string method = "[" + getName() + ".addEntity]";
            _log.Debug(method);
            string[] strs = getInputStrings();
                     
            // A getInputStrings override that returns another length ends the add with only a log
            // warning.
            if (strs.Length != 3) {
                _log.Warn(method + " Returned string array must be of length 3, but is " + strs.Length);
                return;
            }

            InputResult input = null;
            bool notValid = true;
            string defaultName = strs[2];
            DataValidResult result;
            string caption;

            // The loop repeats only when NameValid rejects the name: notValid is set false in that
            // case, so while(!notValid) runs again. The rejected text becomes the next default, so
            // the user edits it rather than retyping it, and Cancel leaves without creating
            // anything.
            do {
                notValid = true;
                input = Input(strs[0], strs[1], defaultName);
                if (input.Result != DialogResult.OK) {
                    return;
                }
                defaultName = input.Input;
                result = NameValid(input.Input);
                if (!result.IsValid) {
                    notValid = false;
                    caption = Constants.GetString("ConfigLayer.DataInvalidMsg");
                    showInfo(caption, result.Message);
                }
            } while (!notValid);

            IEntity entity = createNewEntity();
            if (entity == null) {
                _log.Warn(method + " Created Entity is null. Does this class override SummaryConfigLayer.createNewEntity( )?");
                return;
            }
            // The ID comes from this layer's entity's installation, so the child is created in the
            // same installation as its parent.
            entity.ID = CoreServiceHelper.NextID(Entity.InstallationID);
            // Names over 100 characters are cut to 97 characters plus three dots, e.g. a
            // 130-character name becomes exactly 100.
            if(input.Input.Length > 100) {
                input.Input = input.Input.Substring(0, 97) + "...";
            }
            entity.Name = input.Input;
            _entityID = entity.ID;

            _log.Debug(method + " Adding " + entity);

            // Every path of the callback chain that follows ends in onOperationFinished.
            startAsyncOperation();
            // The entity is stored through the proxy for this layer's installation;
            // addEntity_Callback_00 then places it in the user tree.
            CoreServiceHelper.GetIConfigEntityMgrProxy(Entity.InstallationID).BeginSetEntity(addEntity_Callback_00, entity);
        }


        protected virtual void addEntity_Callback_00(Error error) {
            string method = "[" + getName() + ".page_bAdd_Callback_00]";
            _log.Debug(method + " " + error);

            if (error != Error.OK) {
                onOperationFinished(error);
                return;
            }
            // Both branches first place the new entity under this layer's entity; with
            // AddNewToUserTree the chain continues in addEntity_Callback_01 instead of finishing.
            if (AddNewToUserTree) {
                entMgrProxy.BeginSetTreeLocation(addEntity_Callback_01, TreeType.User, _entityID, Entity.ID, -1);
                return;
            }
            entMgrProxy.BeginSetTreeLocation(onAddEntityCompleted, TreeType.User, _entityID, Entity.ID, -1);
        }


        protected virtual void addEntity_Callback_01(Error error) {
            string method = "[" + getName() + ".page_bAdd_Callback_01]";
            _log.Debug(method + " " + error);

            if (error != Error.OK) {
                onOperationFinished(error);
                return;
            }

            // A negative _orgEntityID means a plain add, so the entity is moved again with parent
            // ID 0; for a copy it is placed beside the original instead.
            if (_orgEntityID < 0) {
                entMgrProxy.BeginSetTreeLocation(onAddEntityCompleted, TreeType.User, _entityID, 0, -1);
                return;
            }
            IEntity entity = entMgrProxy.GetLocalEntity(TreeType.User, _orgEntityID);
            // If the original can no longer be found locally, or it has no parent, the chain
            // finishes with ClientInvalidEntity.
            if (entity == null || entity.Parent == null) {
                _log.Debug(method + " Could not get original entity [ " + _orgEntityID + " ] for SetTreeLocation");
                onOperationFinished(new Error(ErrorCode.ClientInvalidEntity));
                return;
            }
            // Finds the original's index among its siblings, e.g. a third child gives pos 2; if no
            // sibling matches, pos stays 0. The copy then goes into the original's parent at that
            // index.
            int pos = 0;
            for (int i = 0; i < entity.Parent.ChildCount; i++) {
                if (entity.Equals(entity.Parent.Children[i])) {
                    pos = i;
                    break;
                }
            }
            entMgrProxy.BeginSetTreeLocation(onAddEntityCompleted, TreeType.User, _entityID, entity.Parent.ID, pos);
        }

        /// <summary>
        /// Hook for subclasses to act after placement; the base only finishes the operation with
        /// the last step's result.
        /// </summary>
        protected virtual void onAddEntityCompleted(Error result) {
            onOperationFinished(result);
        }

        protected virtual void page_bCopy_Click(object sender, EventArgs args) {
            string method = "[" + getName() + ".page_bCopy_Click]";
            _log.Debug(method);
            
            // Nothing happens when no entry is selected.
            if (Page.lbEntities.SelectedEntity != null) {
                copyEntity(Page.lbEntities.SelectedEntity);
            }
        }

        protected virtual void copyEntity(IEntity entity) {
            string method = "[" + getName() + ".copyEntity]";
            _log.Debug(method + " " + entity);
            startAsyncOperation();
            // The entity is fetched again by ID, so the copy is built from the fetched entity and
            // not from the list entry.
            entMgrProxy.BeginGetEntityByID(copyEntity_Callback_00, entity.ID);
        }

        protected virtual void copyEntity_Callback_00(Error err, IEntity entity) {
            string method = "[" + getName() + ".copyEntity_Callback_00]";
            _log.Debug(method);
            
            if (err != Error.OK) {
                onOperationFinished(err);
                return;
            }

            // The busy state ends before the name dialog, and a second startAsyncOperation follows
            // only once a name is accepted, so Cancel or a bad string array returns with no
            // operation pending.
            endAsyncOperation();            

            string[] strs = getInputStrings();
            if (strs.Length != 3) {
                _log.Warn(method + " Returned string array must be of length 3, but is " + strs.Length);
                return;
            }

            ResourceManager manager = new ResourceManager(Constants.RES_NAME, typeof(SummaryConfigLayer).Assembly);
            // The default is the source name, a space and the copy suffix. If that exceeds 100
            // characters, the name is cut so that the kept part, the four characters of dots and
            // space, and the suffix total 100: with a 5-character suffix, 91 + 4 + 5 = 100.
            strs[2] = entity.Name + " " + manager.GetString("SummaryConfigLayer.Copy");
            if(strs[2].Length > 100) {
                strs[2] = strs[2].Substring(0, 100 - (manager.GetString("SummaryConfigLayer.Copy").Length + 4)) 
                            + "... " + manager.GetString("SummaryConfigLayer.Copy");
            }
            bool notValid = true;
            InputResult input = null;
            string defaultName = strs[2];
            DataValidResult result;
            string caption;
            
            // Same validation loop as addEntity: it repeats while NameValid rejects the name and
            // keeps the last entry as the default.
            do {
                notValid = true;
                input = Input(strs[0], strs[1], defaultName);
                if (input.Result != DialogResult.OK) {
                    return;
                }
                defaultName = input.Input;

                result = NameValid(input.Input);
                if (!result.IsValid) {
                    notValid = false;
                    caption = Constants.GetString("ConfigLayer.DataInvalidMsg");
                    showInfo(caption, result.Message);
                }
            } while (!notValid);

            IEntity newEntity = createCopy(entity);
            if (newEntity == null) {
                _log.Error(method + " Could not create copy of " + entity);
                return;
            }
            _entityID = newEntity.ID;
            // _orgEntityID is set only here, and only with AddNewToUserTree on, so that
            // addEntity_Callback_01 places the copy next to the original.
            if (AddNewToUserTree) {
                _orgEntityID = entity.ID;
            }


            if(input.Input.Length > 100) {
                input.Input = input.Input.Substring(0, 97) + "...";
            }
            newEntity.Name = input.Input;
            _log.Debug("Adding " + newEntity);

            startAsyncOperation();
            // The copy reuses the add callback chain, so placement in the user tree works the same
            // as for a new entity from here on.
            entMgrProxy.BeginSetEntity(addEntity_Callback_00, newEntity);
        }

        protected virtual void page_KeyDown(object sender, KeyEventArgs args) {
            if (args.KeyCode == Keys.Delete) {
                page_bDelete_Click(this, EventArgs.Empty);
            }
        }

        protected virtual DialogResult beforeDelete(IEntity entity) {
            DialogResult res = DialogResult.Yes;
            // With AskDelete off, the answer is Yes and no dialog is shown. Ticking the dialog's
            // checkbox turns AskDelete off, so later deletes skip the question.
            if (Configuration.Conf.AskDelete) {
                string msg = string.Format(Constants.GetString("SummaryConfigLayer.DeleteSingle"), Page.lbEntities.SelectedEntity.LocalizedName);
                bool checkboxState = false;
                res = Utilities.ShowQuestion(msg, "", false, ref checkboxState);
                Configuration.Conf.AskDelete = !checkboxState;
            }
            return res;
        }

        protected virtual void page_bDelete_Click(object sender, EventArgs args) {
            string method = "[" + getName() + ".page_bDelete_Click]";
            _log.Debug(method);
            // The && ensures beforeDelete runs only when an entry is selected.
            if ((Page.lbEntities.SelectedEntity != null) && (beforeDelete(Page.lbEntities.SelectedEntity) == DialogResult.Yes)) {
                deleteEntity(Page.lbEntities.SelectedEntity);
            }
        }

        protected virtual void deleteEntity(IEntity entity) {
            string method = "[" + getName() + ".deleteEntity]";
            _log.Debug(method + " " + entity);
            startAsyncOperation();
            // Only the delete request is sent; the list entry disappears when the EntityDeleted
            // event reaches onEntityEvent.
            entMgrProxy.BeginDeleteEntity(onOperationFinished, entity.ID);
        }

        protected virtual void page_bEdit_Click(object sender, EventArgs args) {

            string method = "[" + getName() + ".page_bEdit_Click]";
            _log.Debug(method);
            if (Page.lbEntities.SelectedEntity != null) {
                editEntity(Page.lbEntities.SelectedEntity);
            }
        }

        protected virtual void editEntity(IEntity entity) {
            string method = "[" + getName() + ".editEntity]";
            _log.Debug(method + " " + entity);            
            // This layer does no editing itself; the entity is handed to openConfigLayer.
            openConfigLayer(entity);
        }
        
        #endregion

    } // class

} // namespace SolneDor.IVS.Layers
