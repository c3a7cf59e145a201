using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    /// <summary>
    /// List box of IEntity objects, the list form of EntityComboBox: entities are kept in the
    /// comparer's order and shown by name (or TextForEntity). With UpdateEntities set it follows
    /// the server: a changed entity is shown with its new name, a deleted one leaves the list.
    /// </summary>
    public class EntityListBox : ListBox
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IComparer _comp = new EntityComparer();
        private SolneDor.IVS.Globals.Func<IEntity, string> _text;
        private bool _updateEntities;
        private readonly IVSEventHandler _ivsEventHandler;

        public EntityListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            _ivsEventHandler = new IVSEventHandler(onIVSEvent);
            // The handle is created here, so that server events can be marshalled to this thread.
            _log.Debug(Handle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CoreServiceHelper.OnEntityChanged -= _ivsEventHandler;
            base.Dispose(disposing);
        }

        public IComparer Comparer
        {
            get { return _comp; }
            set { _comp = value; }
        }

        public SolneDor.IVS.Globals.Func<IEntity, string> TextForEntity
        {
            get { return _text; }
            set { _text = value; }
        }

        public IEntity SelectedEntity
        {
            get { return SelectedItem as IEntity; }
            set { SelectedItem = value; }
        }

        /// <summary> True follows the server's entity changes, false stops following them. </summary>
        public bool UpdateEntities
        {
            get { return _updateEntities; }
            set
            {
                _updateEntities = value;
                CoreServiceHelper.OnEntityChanged -= _ivsEventHandler;
                if (value)
                    CoreServiceHelper.OnEntityChanged += _ivsEventHandler;
            }
        }

        /// <summary> Setting replaces the list. </summary>
        public IEnumerable<IEntity> Entities
        {
            get
            {
                foreach (object o in Items)
                    yield return (IEntity)o;
            }
            set
            {
                Items.Clear();
                foreach (IEntity entity in value)
                    AddEntity(entity);
            }
        }

        /// <summary> Inserts before the first entity the comparer ranks equal or greater. </summary>
        public void AddEntity(IEntity entity)
        {
            int idx = 0;
            while (idx < Items.Count && _comp.Compare(entity, Items[idx]) > 0)
                idx++;
            Items.Insert(idx, entity);
        }

        public bool Contains(Guid installationID, long id)
        {
            return indexOf(installationID, id) >= 0;
        }

        public void Remove(Guid installationID, long id)
        {
            int idx = indexOf(installationID, id);
            if (idx >= 0)
                Items.RemoveAt(idx);
        }

        private int indexOf(Guid installationID, long id)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                IEntity e = (IEntity)Items[i];
                if (e.ID == id && installationID.Equals(e.InstallationID))
                    return i;
            }
            return -1;
        }

        private void onIVSEvent(IVSEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IVSEventHandler(onIVSEvent), args);
                return;
            }
            int idx = indexOf(args.InstallationID, args.SourceID);
            if (idx < 0)
                return;
            if (args.Type == EventType.EntityDeleted)
            {
                Items.RemoveAt(idx);
            }
            else if (args.Type == EventType.EntityChanged)
            {
                IEntityMgrProxy proxy = CoreServiceHelper.GetIEntityMgrProxy(args.InstallationID);
                IEntity entity = proxy.GetLocalEntityCopy(TreeType.User, args.SourceID);
                if (entity != null)
                {
                    bool selected = SelectedIndex == idx;
                    Items.RemoveAt(idx);
                    AddEntity(entity);
                    if (selected)
                        SelectedEntity = entity;
                }
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            IEntity entity = (IEntity)Items[e.Index];
            e.DrawBackground();
            e.DrawFocusRectangle();
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                string text = _text != null ? _text(entity) : entity.Name;
                e.Graphics.DrawString(text, e.Font, brush, e.Bounds.Left + 5, e.Bounds.Top);
            }
        }
    }
}
