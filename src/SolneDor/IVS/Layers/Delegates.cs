/*
 * Declares the delegate signatures the layer classes share for input prompts, data-modified
 * notices, flyout, camera and grid-selection events, and per-entity text.
 */
using System.Windows.Forms;


using SolneDor.IVS;
using SolneDor.IVS.Globals;


namespace SolneDor.IVS.Layers {
    public delegate InputResult InputDelegate( string msg1, string msg2, string def );
	public delegate void DataModifiedDelegate(bool modified, IEntity entity);

    public delegate void FlyOutReqHandler(object sender, FlyoutEventArgs e);
    public delegate void CameraChangedHandler(object sender, CameraChangedEventArgs e);
    public delegate void GridObjectSelectionHandler(object sender, GridObjectSelectionEventArgs e);


    public delegate string TextForEntityDelegate( IEntity entity );
    /// <summary>
    /// Its signature matches UserLayerRegistry.GetLayer, which can serve as its target.
    /// </summary>
    public delegate UserLayer UserLayerDelegate( IEntity entity );
}
