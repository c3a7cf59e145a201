using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;
using Button = System.Windows.Forms.Button;

namespace SolneDor.IVS.GridLayers
{
    /// <summary>
    /// Asks for the name and the layout of a new grid layer. The layouts are the predefined grid
    /// layer definitions; the last one is the custom grid, which GridLayerSummaryConfigLayer lets
    /// the user design in GridLayerEditor. For any other layout OK hands back a copy under a new
    /// ID of the configured installation, ready to be saved.
    /// </summary>
    public class NewGridLayerDialog : Utils.DefaultForm
    {
        private readonly List<GridLayerEntity> definitions;
        private readonly ListBox lbLayouts = new ListBox();
        private readonly TextBox tbName = new TextBox();
        private GridLayerEntity layerEntity;

        public NewGridLayerDialog()
        {
            Text = "NewGridLayerDialog";
            ClientSize = new Size(320, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            Label lName = new Label();
            lName.Text = CommonStrings.NameLabel;
            lName.SetBounds(10, 10, 300, 20);
            tbName.Name = "tbName";
            tbName.SetBounds(10, 32, 300, 22);
            Label lType = new Label();
            lType.Text = Constants.GetString(Constants.STR_NEWGRIDLAYERDIALOG_SELECT_TYP);
            lType.SetBounds(10, 62, 300, 20);
            lbLayouts.Name = "lbLayouts";
            lbLayouts.SetBounds(10, 84, 300, 200);
            definitions = new List<GridLayerEntity>(GridLayerEntity.GetGridLayerDefinitions(CoreServiceHelper.ConfigInstallationID));
            foreach (GridLayerEntity definition in definitions)
                lbLayouts.Items.Add(definition.Name);
            lbLayouts.SelectedIndex = 0;
            Controls.AddRange(new Control[] { lName, tbName, lType, lbLayouts });

            Button bOK = new Button();
            bOK.Name = "bOK";
            bOK.Text = CommonStrings.OK;
            bOK.SetBounds(150, 294, 75, 28);
            bOK.Click += bOK_Click;
            Button bCancel = new Button();
            bCancel.Name = "bCancel";
            bCancel.Text = CommonStrings.Cancel;
            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.SetBounds(235, 294, 75, 28);
            Controls.AddRange(new Control[] { bOK, bCancel });
            AcceptButton = bOK;
            CancelButton = bCancel;
        }

        public string LayerName
        {
            get { return tbName.Text; }
        }

        /// <summary>
        /// The chosen layout under the typed name, set by OK.
        /// </summary>
        public GridLayerEntity LayerEntity
        {
            get { return layerEntity; }
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            GridLayerEntity chosen = definitions[Math.Max(lbLayouts.SelectedIndex, 0)];
            layerEntity = (GridLayerEntity)chosen.Copy;
            if (layerEntity.ID != GridLayerEntity.LAYER_ID_CUSTOM)
            {
                layerEntity.ID = CoreServiceHelper.NextID(CoreServiceHelper.ConfigInstallationID);
                layerEntity.InstallationID = CoreServiceHelper.ConfigInstallationID;
            }
            layerEntity.Name = LayerName;
            DialogResult = DialogResult.OK;
        }
    }
}
