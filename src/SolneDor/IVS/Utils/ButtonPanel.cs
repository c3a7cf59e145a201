/*
 * Shows a scrollable vertical stack of action buttons built from the Button entities the current
 * user has the use right for and that are licensed. Buttons without a camera assignment stay
 * visible, while camera-bound ones are held aside and only shown while their camera is the
 * selected grid object. Installation, entity and rights events from CoreServiceHelper lead to a
 * rebuild through MyDispose followed by Init, which re-subscribes handlers and restores the camera
 * buttons for the remembered selection. The CoreServiceHelper handlers switch to the UI thread
 * before touching controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using SolneDor.IVS;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;


using log4net;

namespace SolneDor.IVS.Utils
{
	public class ButtonPanel : Panel
	{
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private const string _class = "ButtonPanel";
		protected virtual string getName() { return _class; }

		/// <summary>
		/// Controls created for buttons that are not camera-bound; removeNonGlobalButtons uses this
		/// list to tell which controls to keep.
		/// </summary>
		private List<Control>		globalButtons;
		/// <summary>
		/// Camera-bound button entities that passed the rights and license check; they are turned
		/// into controls only when their camera is selected.
		/// </summary>
		private List<SolneDor.IVS.Globals.Button>		nonGlobalButtons;

		private Timer				_deselectTimer;

		private static Action<Control> bs;

		//designer
		private int					padding = 5;
		private int					minWidth = 50;

		//state variable for handling deselect event
		private long				goID = -1;
		private Guid				goInstallationID = Guid.Empty;
		private DateTime			goSelectionTime = DateTime.Now;

		//CONSTRUCTOR
		public ButtonPanel() {
			InitializeComponent();

			// Reading Handle forces the native window handle to be created.
			_log.Debug(this.Handle);

			MyInitializeComponent();

			//register IVS events
			CoreServiceHelper.OnInstallationAdded	+= onInstallationAdded;
			// A reconnect is handled like a new installation and a disconnect like a removal, so
			// both lead to a full rebuild of the list.
			CoreServiceHelper.OnInstallationReconnected	+= onInstallationAdded;
			CoreServiceHelper.OnInstallationRemoved	+= onInstallationRemoved;
			CoreServiceHelper.OnInstallationDisconnected	+= onInstallationRemoved;

			//timer for handling deselect
			_deselectTimer = new Timer();
			_deselectTimer.Interval = 200;
			_deselectTimer.Tick += new EventHandler(onDeselectTimerTick);

			UIUtilities.ApplyStyle(this);

            // One-shot rebuild about ten seconds after construction: the handler stops the timer
            // before doing anything, and skips the rebuild if the panel has already been disposed.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 10000;
            t.Tick += delegate(Object obj, EventArgs e)
            {
                t.Stop();
                if (this.IsDisposed) return;
                this.MyDispose();
                this.Init();
            };

            t.Start();
            
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				// CoreServiceHelper events are static and keep a reference to this panel, so each
				// subscription is removed here.
				CoreServiceHelper.OnInstallationAdded	-= onInstallationAdded;
				CoreServiceHelper.OnInstallationReconnected	-= onInstallationAdded;
				CoreServiceHelper.OnInstallationRemoved	-= onInstallationRemoved;
				CoreServiceHelper.OnInstallationDisconnected	-= onInstallationRemoved;
				CoreServiceHelper.OnEntityChanged -= new IVSEventHandler(onEntityEvent);
				CoreServiceHelper.OnAuthDataChanged -= new Action<AuthDataChangedEventArgs>(onAuthEvent);
			}
			if (disposing && (_deselectTimer != null)) {
				_deselectTimer.Dispose();
			}

			base.Dispose(disposing);
		}

        /// <summary>
        /// Detaches all child controls before disposing them and unsubscribes the entity and rights
        /// handlers; installation handlers stay subscribed. Callers follow it with Init so the
        /// panel is filled and listening again.
        /// </summary>
        public void MyDispose()
        {
            List<Control> lst = new List<Control>();
            foreach (Control c in this.Controls)
            {
                lst.Add(c);
            }
            this.Controls.Clear();

            CoreServiceHelper.OnEntityChanged -= new IVSEventHandler(onEntityEvent);
            CoreServiceHelper.OnAuthDataChanged -= new Action<AuthDataChangedEventArgs>(onAuthEvent);

            lst.ForEach(delegate(Control c)
            {
                c.Dispose();
            });
        }

		private void InitializeComponent() {
			this.Name = _class;
		}


		private void MyInitializeComponent() {
			
			globalButtons= new List<Control>();
			nonGlobalButtons= new List<SolneDor.IVS.Globals.Button>();

			this.AutoScroll	= true;
			this.Dock		= DockStyle.Fill;
			this.BorderStyle= BorderStyle.Fixed3D;
		}


		public void Init() {
			string method = "[" + getName() + ".Init]";
			_log.Info(method);

			//register to button events
			CoreServiceHelper.OnEntityChanged -= new IVSEventHandler(onEntityEvent);
			CoreServiceHelper.OnEntityChanged += new IVSEventHandler(onEntityEvent);
			CoreServiceHelper.OnAuthDataChanged -= new Action<AuthDataChangedEventArgs>(onAuthEvent);
			CoreServiceHelper.OnAuthDataChanged += new Action<AuthDataChangedEventArgs>(onAuthEvent);

			//init content
			addButtons();
			// Restores the camera buttons for the object that was selected before the rebuild.
			if (goID > 0) {
				addNonGlobalButtons(goInstallationID, goID);
			}
		}

		
 		//Re-create the button-list
 		private void addButtons() {
 			if (Utilities.InvokeRequired) {
 				Utilities.Invoke(new System.Windows.Forms.MethodInvoker(addButtons));
 				return;
 			}
 
 			//create and sort list
 			List<IEntity> buttons;
 			// If the entity list cannot be fetched, the existing buttons are left unchanged.
 			if (CoreServiceHelper.GetEntitiesByType(EntityType.Button, out buttons) != Error.OK) {
 				return;
 			}
 
 			// addControl stacks controls in insertion order, so this sort sets the top-to-bottom
 			// order.
 			buttons.Sort(new ButtonComparer());
 
 			//re-create buttons
			this.globalButtons.Clear();
 			nonGlobalButtons.Clear();
 
 			this.SuspendLayout();
 			this.Controls.Clear();	//do not use removeNonGlobalButtons() here as the table is empty by now
 			foreach (SolneDor.IVS.Globals.Button b in buttons) {
 				// Buttons failing either the use right or the license check are dropped
 				// completely, including camera-bound ones.
 				if(CoreServiceHelper.GetIAuthMgrProxy(b.InstallationID).HasRight(b.ID, RightType.ButtonUse) &&
					CoreServiceHelper.GetILicenseManager(b.InstallationID).IsButtonLicensed(b)
					){		//check authority & license
					if (!b.AssignCam) {
						this.globalButtons.Add(addActionButton(b));
					} else {
						nonGlobalButtons.Add(b);
					}
 				}
 			}
 			this.ResumeLayout();
 			this.Invalidate(true);
 		}

		private void onInstallationAdded(Guid installationID) {
			if (Utilities.InvokeRequired) {
				Utilities.Invoke(new Action<Guid>(onInstallationAdded), new object[] { installationID });
				return;
			}

			//update button-list
			addButtons();
			// With no selection goID is -1, so this only clears camera buttons and adds none.
			addNonGlobalButtons(goInstallationID, goID);
		}

		private void onInstallationRemoved(Guid installationID) {
			if (Utilities.InvokeRequired) {
				Utilities.Invoke(new Action<Guid>(onInstallationRemoved), new object[] { installationID });
				return;
			}

			//update button-list
			addButtons();
			// If the selected object belonged to the removed installation its camera buttons are
			// not restored, though the stored selection is kept.
			if(!goInstallationID.Equals(installationID)) {
				addNonGlobalButtons(goInstallationID, goID);
			}
		}

		/// <summary>
		/// Triggers every shown button whose hot key matches the key and whose Alt and Control
		/// flags both match exactly; Shift is not compared, and several matching buttons all fire.
		/// </summary>
		public void consume_KeyDown(object sender, KeyEventArgs args) {
			if (args.KeyCode == Keys.None) {
				return;
			}

			SolneDor.IVS.Globals.Button button;
			foreach (Control c in this.Controls) {
				button = c.Tag as SolneDor.IVS.Globals.Button;
				if (button != null
					&& button.HotKey == args.KeyCode
					&& button.HotKeyModifierAlt == args.Alt
					&& button.HotKeyModifierControl == args.Control
					) {
						ButtonHelper.BeginDoButtonAction(button);
				}
			}
		}
 
		//Create new(empty) button, e.g. for editing
		public static System.Windows.Forms.Button createButton() {
			return new System.Windows.Forms.Button() { 
				AutoEllipsis = true, ImageAlign = System.Drawing.ContentAlignment.TopLeft, 
				TextAlign = System.Drawing.ContentAlignment.TopLeft, 
				TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText, 
				UseVisualStyleBackColor = true
			};
		}

		//Create action button, e.g. for controling pan, tilt, zoom...
		protected Control addActionButton(SolneDor.IVS.Globals.Button buttonEntity) {
			System.Windows.Forms.Button b = createButton();

			// The entity stored in Tag is read back by consume_KeyDown and isLocalButton.
			b.Tag = buttonEntity;
			b.Text = CoreServiceHelper.FormatName(buttonEntity.InstallationID, buttonEntity.Name);
			b.Image = ImageBlobHelper.GetImage(buttonEntity.InstallationID, buttonEntity.MediaID, 16);

			new ButtonHelper(b, buttonEntity);

			addControl(b);
			this.Invalidate(true);

			return b;
		}


		//Create form internal controls with fixed layout
		protected void addControl(Control c) {
			string method = "[" + getName() + ".addControl]";

			_log.Debug(method);

			//determine location
			int maxBottom = 0;
			// The new control goes below the lowest existing one. Example: bottoms of 28 and 56
			// give y = 56 + 5 = 61, width = client width minus 10, and a scroll height of 61 +
			// button height + 5; on an empty panel y is 5.
			foreach (Control element in Controls) {
				maxBottom = Math.Max(maxBottom, element.Bottom);
			}

			maxBottom += padding;
			if (_log.IsDebugEnabled) {
				_log.Debug(method + String.Format(" Adding  button at {0}/{1}, ClientSize.Width {2}", padding, maxBottom, ClientSize.Width));
			}

			//determine location of new button
			c.Location = new System.Drawing.Point(padding, maxBottom);
			c.Width = ClientSize.Width - 2 * padding;
			// The right anchor keeps the button stretched to the panel width when the panel is
			// resized.
			c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			//add button to window
			Controls.Add(c);

			//calculate and adapt size of form
			AutoScrollMinSize = new System.Drawing.Size(minWidth, maxBottom + c.Height + padding);
		}

		//Add those actionbuttons that have affect to the currently
		//selected camera
		protected void addNonGlobalButtons(Guid installationID, long id) {
			this.SuspendLayout();
			removeNonGlobalButtons();

			//create new buttons
			if (id > 0) {
				foreach (SolneDor.IVS.Globals.Button b in nonGlobalButtons) {
					// Both installation and camera id must match, since ids are compared per
					// installation.
					if (b.InstallationID.Equals(installationID) && b.AssignedCam == id) {
						addActionButton(b);
					}
				}
			}
			this.ResumeLayout();
		}



		protected void removeNonGlobalButtons() {
			//mark nonGlobal buttons for removing
			ArrayList removableControls= new ArrayList();
			foreach (Control c in Controls) {
				if (!globalButtons.Contains(c)) {
					removableControls.Add(c);
				}
			}
			//remove marked buttons
			foreach (Control c in removableControls) {
				Controls.Remove(c);
				c.Dispose();
			}
		}

		private bool isLocalButton(Guid installationID, long id) {
			// Negative ids such as the -1 "no selection" value never count as local.
			if (id < 0) {
				return false;
			}
			EntityType type = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetType(id);
			switch(type) {
				case EntityType.Button:	//event a) -> re-create buttons
					return true;
				case EntityType.Right:	//event c) -> re-check, if there is a change in our local buttons...
										// ... and re-create buttons
					foreach (Control c in Controls) {
						SolneDor.IVS.Globals.Button globalButton = c.Tag as SolneDor.IVS.Globals.Button;
						if(globalButton != null && globalButton.ID == id && globalButton.InstallationID == installationID) {
							return true;
						}
					}
					break;
				default:
					break;
			}
			return false;
		}

		private void onAuthEvent(AuthDataChangedEventArgs args) {
			if (this.InvokeRequired) {
				this.Invoke(new Action<AuthDataChangedEventArgs>(onAuthEvent), new object[] { args });
				return;
			}
			if (isLocalButton(args.InstallationID, args.EntityID)) {
				MyDispose();
				Init();
			}
		}

		private void onEntityEvent(IVSEventArgs args) {
			string method = "[" + getName() + ".onEntityEvent]";
			_log.Debug(method + " " + args);
			//pre-select important events:
			//a)	button added	-> add button
			//b)	button removed	-> remove button
			//c)	right changed	-> if there is a not global button...
			if (args.Type != EventType.EntityChanged
				&& args.Type != EventType.EntityDeleted
				&& args.Type != EventType.EntityAdded) {
				_log.Debug(method + " Ignore this event");
				return;
			}

			if (this.InvokeRequired) {
				this.Invoke(new IVSEventHandler(onEntityEvent), new object[] { args });
				return;
			}
			_log.Debug(method + " {2} " + args);

			bool recreate = false;
			// A newly added button counts only when it lands in the user tree and the user may use
			// it; the cast relies on EntityAdded events carrying EntityAddedArgs.
			if (args.Type == EventType.EntityAdded
				&& ((EntityAddedArgs)(object)args).TreeType == TreeType.User
				&& CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).GetType(args.SourceID) == EntityType.Button
				&& CoreServiceHelper.GetIAuthMgrProxy(args.InstallationID).HasRight(args.SourceID, RightType.ButtonUse)) {
				recreate = true;
			}
			if (args.Type == EventType.EntityDeleted
				&& CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID).GetType(args.SourceID) == EntityType.Button
				&& CoreServiceHelper.GetIAuthMgrProxy(args.InstallationID).HasRight(args.SourceID, RightType.ButtonUse)) {
				recreate = true;
			}
			// Any of the three conditions leads to the same full rebuild rather than an
			// incremental change.
			recreate = recreate || isLocalButton(args.InstallationID, args.SourceID);

			if (recreate) {	//re-create buttons
				MyDispose();
				Init();
			}
		}

		//EventHandler for Selected GObjects
		public void OnGridObjectSelect(Object sender, SolneDor.IVS.Globals.GridObjectSelectionEventArgs args) {
			string method = "[" + getName() + ".onGridObjectSelect]";
			_log.Debug(method + " " + args.Entity.Name);
			goSelectionTime = DateTime.Now;
			// The selection is stored before the buttons are built, so later rebuilds can restore
			// this object's camera buttons.
			goID = args.Entity.ID;
			goInstallationID = args.Entity.InstallationID;
			addNonGlobalButtons(args.Entity.InstallationID, args.Entity.ID);
		}


		//EventHandler for Deselected GObjects
		public void OnGridObjectDeselect(Object sender, SolneDor.IVS.Globals.GridObjectSelectionEventArgs args) {
			string method = "[" + getName() + ".onGridObjectDeselect]";
			_log.Debug(method + " " + args.Entity.Name);
			// A deselect of an object other than the current selection is ignored, so a late
			// deselect of the previous object cannot clear the new one. Only the id is compared,
			// not the installation.
			if (args.Entity.ID != goID) {
				return;
			}
			goID = -1;
			goInstallationID = Guid.Empty;

			if (_deselectTimer != null) {
				_deselectTimer.Start();
			}
		}

		//delayed deselect event, removes only previously added buttons
		private void onDeselectTimerTick(Object sender, EventArgs args) {
			if (_deselectTimer != null) {
				_deselectTimer.Stop();
			}
			// A select arriving during the delay sets goID again, and addNonGlobalButtons has
			// already shown its buttons, so nothing is removed then.
			if (goID < 0) {
				removeNonGlobalButtons();
			}
		}
	}
}
