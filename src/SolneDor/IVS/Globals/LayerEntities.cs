/*
 * Defines grid layer layouts for a video display. A GridLayerEntity holds lists of GridElement
 * tiles placed on a 0-100 scale, plus videowall placement data that is kept out of XML. Static
 * factories build each predefined layout, and GetGridLayerDefinitions puts them together, with
 * descending negative IDs, into the selectable catalog. GridElement offers equality checks of
 * differing strictness, and EqualsExtendedForVideowall applies them tile by tile to notice changes
 * in layout, borders and alarm data. AlarmZoneGridElement wraps a tile with an alarm zone index
 * and a Windows Forms countdown timer that calls a stored handler once when it expires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// A layer made of rectangular tiles. GridElements and FocusTileGridElements are serialized.
	/// The alarm zone list and the videowall fields are XmlIgnore, so they exist only in memory and
	/// are lost in an XML round trip. XmlInclude lets XmlSerializer accept the derived
	/// VideowallLayerEntity wherever this type is declared.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(VideowallLayerEntity))]
    public class GridLayerEntity : Entity
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Reserved ID for the user-defined grid entry that GetGridLayerDefinitions appends after
        /// the predefined layouts. It lies far below the -10, -11, ... range those layouts use, so
        /// the two cannot collide.
        /// </summary>
        public static long LAYER_ID_CUSTOM = -12345;

        private const string _class = "GridLayerEntity";

        #region	XML-Serializable Members ---------------------

		/// <summary>
		/// With XmlElement on a list, XmlSerializer writes each tile as a repeated GridElements
		/// element directly inside the layer, with no wrapping container element.
		/// </summary>
		[XmlElement(typeof(GridElement))]
		public List<GridElement> GridElements = new List<GridElement>();

		/// <summary>
		/// Serialized in the same flat way as GridElements. It is compared and deep-copied
		/// alongside GridElements by EqualsExtendedForVideowall and doCopy.
		/// </summary>
		[XmlElement(typeof(GridElement))]
		public List<GridElement> FocusTileGridElements = new List<GridElement>();

		#endregion	XML-Serializable Members --------------------

		#region	Normal Members -------------------------------

		/// <summary>
		/// Untyped list whose entries are cast to AlarmZoneGridElement by
		/// EqualsExtendedForVideowall and doCopy, so an item of any other type makes those methods
		/// throw InvalidCastException.
		/// </summary>
		[XmlIgnore]
		public ArrayList AlarmZoneGridElements = new ArrayList();

		/// <summary>
		/// The videowall fields are not serialized, but EqualsExtendedForVideowall compares them
		/// and doCopy carries them over to the copy.
		/// </summary>
		[XmlIgnore]
		public Guid VideowallScreenModuleInstallationID;

		[XmlIgnore]
		public int VideowallObjectID = -1;

		//This is necessary for overcomming a drag&drop problem as well in tabular as in schematic layer selection area.
		[XmlIgnore]
		public long VideowallScreenModuleID = -1;

		// contains the original entity ID, this is not necessary as the entity is not of a type that is saved
		// see comment in Server.AddLayerToScreenModuleInstallation
		[XmlIgnore]
		public long OriginalEntityID = -1;

		#endregion	Normal Members --------------------------------

		/// <summary>
		/// Parameterless constructor used by XmlSerializer and by createCopy. It produces a GRID
		/// layer with ID -1, the name "GridLayer", the single-tile layer image and no tiles.
		/// </summary>
		public GridLayerEntity()
			: base( -1, "GridLayer", LayerType.GRID, DefaultMediaIDs.LAYERIMAGE_100 )
        {
			//Serialization of GridLayerEntity crashes without this:
			GridElements = new List<GridElement>();
		}

		/// <summary>
		/// Used by the static factories. A null list becomes an empty one, so GridElements is
		/// non-null after construction, which the loops in doCopy depend on.
		/// </summary>
		private GridLayerEntity( long ID, string layerName, long mediaID, List<GridElement> gridElements )
			: base( ID, layerName, LayerType.GRID, mediaID )
		{
			GridElements = gridElements ?? new List<GridElement>();
		}

		/// <summary>
		/// Lets subclasses choose their own entity type while keeping the same rule that turns a
		/// null tile list into an empty one.
		/// </summary>
		protected GridLayerEntity( long ID, string layerName, long mediaID, List<GridElement> gridElements, EntityType type )
			: base( ID, layerName, type, mediaID )
		{
			GridElements = gridElements ?? new List<GridElement>();
		}
        /// <summary>
        /// Same as the previous constructor, but it uses the default single-tile layer image.
        /// </summary>
        protected GridLayerEntity(long ID, string layerName, List<GridElement> gridElements, EntityType type)     
            : base(ID, layerName, type, DefaultMediaIDs.LAYERIMAGE_100)
		{
			GridElements = gridElements ?? new List<GridElement>();
		}

		/// <summary>
		/// Builds the label used in this class's method stamps. For example, a layer named Quad
		/// with ID -14 gives "GridLayerEntity&lt;Quad/-14&gt;".
		/// </summary>
		protected override string getName()
		{
			return "GridLayerEntity<" + Name + "/" + ID + ">";
		}

		/// <summary>
		/// Special Equals for Video wall, because the equals alway results in true and doesn't refresh the Picture.PictureControl.GridElement
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool EqualsExtendedForVideowall( object obj )
		{
			GridLayerEntity other = obj as GridLayerEntity;

			if( other == null ) {
				return false;
			}



			// Identity and videowall placement are checked first, so any difference returns false
			// before the longer list comparisons.
			if( InstallationID.Equals( other.InstallationID ) == false ) {
				return false;
			}

			if( ID != other.ID ) {
				return false;
			}

			if( VideowallObjectID != other.VideowallObjectID ) {
				return false;
			}

			if( VideowallScreenModuleID != other.VideowallScreenModuleID ) {
				return false;
			}

			if( VideowallScreenModuleInstallationID != other.VideowallScreenModuleInstallationID ) {
				return false;
			}

			if( OriginalEntityID != other.OriginalEntityID ) {
				return false;
			}


			// String inequality is used here, so a rename alone counts as a change.
			if( Name != other.Name ) {
				return false;
			}

			//alarm grids
			if( other.AlarmZoneGridElements != null && AlarmZoneGridElements != null ) {
				if( other.AlarmZoneGridElements.Count != AlarmZoneGridElements.Count ) {
					return false;
				}

				// The comparison is order-sensitive: entry a here is compared with entry a in the
				// other layer, so the same zones in a different order are unequal. Both the zone
				// index and the tile must match, and the tile check goes through
				// EqualsWithBorders.
				for( int a = 0; a < AlarmZoneGridElements.Count; a++ ) {
					if( ( ( AlarmZoneGridElement ) AlarmZoneGridElements[ a ] ).AlarmZoneIndex != ( ( AlarmZoneGridElement ) other.AlarmZoneGridElements[ a ] ).AlarmZoneIndex ) {
						return false;
					}
					if( ( ( AlarmZoneGridElement ) AlarmZoneGridElements[ a ] ).GridElement.EqualsWithBorders( ( ( AlarmZoneGridElement ) other.AlarmZoneGridElements[ a ] ).GridElement ) == false ) {
						return false;
					}
				}
			} else if( other.AlarmZoneGridElements != null || AlarmZoneGridElements != null ) {
				// If exactly one side is null, the layers are treated as different; if both are
				// null, they count as equal.
				return false;
			}

			// Focus tiles follow the same rule: both null is equal, one null is unequal, and
			// otherwise the counts and each position must match.
			if( other.FocusTileGridElements != null && FocusTileGridElements != null ) {
				if( other.FocusTileGridElements.Count != FocusTileGridElements.Count ) {
					return false;
				}
				for( int i = 0; i < FocusTileGridElements.Count; i++ ) {
					if( FocusTileGridElements[ i ].EqualsWithBorders( other.FocusTileGridElements[ i ] ) == false ) {
						return false;
					}
				}
			} else if( other.FocusTileGridElements != null || FocusTileGridElements != null ) {
				return false;
			}

			// Gridelements
			if( other.GridElements != null && GridElements != null ) {
				if( other.GridElements.Count != GridElements.Count ) {
					return false;
				}
				// Main tiles are checked last. A tile that moved, was resized, changed ID or
				// changed its border or alarm state fails here.
				for( int i = 0; i < GridElements.Count; i++ ) {
					if( GridElements[ i ].EqualsWithBorders( other.GridElements[ i ] ) == false ) {
						return false;
					}
				}
			} else if( other.GridElements != null || GridElements != null ) {
				return false;
			}
			return true;
		}
       
		#region	public methods -------------------------------------

		/// <summary>
		/// Builds a fresh list on every call, so callers may change the returned layers without
		/// affecting later calls. IDs count down from -10 in insertion order: the thirteen regular
		/// grids get -10 to -22, the eight X-plus-Y layouts get -23 to -30, and the custom entry
		/// uses LAYER_ID_CUSTOM. Inserting a template in the middle shifts the IDs of every later
		/// one.
		/// </summary>
		public static IEnumerable<GridLayerEntity> GetGridLayerDefinitions( Guid installationID )
        {
            // Id for predefined system layers count down		

            long systemLayerId = -10;
            List<GridLayerEntity> layerEntities = new List<GridLayerEntity>();

            // The format arguments are rows then columns, matching the last two arguments. The
            // second entry, for example, is 1 row by 2 columns.
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 1, 1 ), DefaultMediaIDs.LAYERIMAGE_100, 1, 1 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 1, 2 ), DefaultMediaIDs.LAYERIMAGE_2x1, 1, 2 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 1, 3 ), DefaultMediaIDs.LAYERIMAGE_3x1, 1, 3 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 2, 1 ), DefaultMediaIDs.LAYERIMAGE_1x2, 2, 1 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 2, 2 ), DefaultMediaIDs.LAYERIMAGE_4, 2, 2 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 2, 3 ), DefaultMediaIDs.LAYERIMAGE_6, 2, 3 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 3, 3 ), DefaultMediaIDs.LAYERIMAGE_9, 3, 3 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 3, 4 ), DefaultMediaIDs.LAYERIMAGE_12, 3, 4 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 3, 5 ), DefaultMediaIDs.LAYERIMAGE_15, 3, 5 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 4, 4 ), DefaultMediaIDs.LAYERIMAGE_16, 4, 4 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 4, 5 ), 13, 4, 5 ) );
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 4, 6 ), 13, 4, 6 ) );

            // added 5x7 layer.
            layerEntities.Add( createRegularRowsxColumnsLayer( systemLayerId--, String.Format( Constants.GetString( "Layer.GenericRegularGrid" ), 5, 7 ), DefaultMediaIDs.LAYERIMAGE_35, 5, 7 ) );


            // The remaining layouts use hand-placed tiles. The localized X-plus-Y pattern is
            // filled with the two counts.
            layerEntities.Add(Create1plus2Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 2), DefaultMediaIDs.LAYERIMAGE_1plus2));
            layerEntities.Add(Create1plus3Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 3), DefaultMediaIDs.LAYERIMAGE_1plus3));
            layerEntities.Add(Create1plus5Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 5), DefaultMediaIDs.LAYERIMAGE_1plus5));
            layerEntities.Add(Create1plus6Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 6), DefaultMediaIDs.LAYERIMAGE_1plus6));
            layerEntities.Add(Create1plus8Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 8), DefaultMediaIDs.LAYERIMAGE_1plus8));
            layerEntities.Add(Create1plus12Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 1, 12), DefaultMediaIDs.LAYERIMAGE_1plus12));
            layerEntities.Add(Create2plus8Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 2, 8), DefaultMediaIDs.LAYERIMAGE_2plus8));
            layerEntities.Add(Create4plus9Layer(systemLayerId--, String.Format(Constants.GetString("Layer.GenericXplusY"), 4, 9), DefaultMediaIDs.LAYERIMAGE_4plus9));

            // Name will never show, so decided to merge grid naming and number of rows and cols in order to avoid the "My Custom Grid" on UI (problem for large layout like 1x12, found only in AccessDialogs.NET)
            layerEntities.Add( createRegularRowsxColumnsLayer( GridLayerEntity.LAYER_ID_CUSTOM, String.Format( Constants.GetString("Layer.CustomGrid"), 1, 1 ), DefaultMediaIDs.LAYERIMAGE_CUSTOM, 1, 1 ) );

            return layerEntities;
        }
     

        /// <summary>
        /// Wraps a single entity in a one-tile layer. The tile fills the whole 0-100 area and
        /// refers to the entity by installation and ID. The layer itself reuses the entity's ID,
        /// name and installation ID instead of a negative template ID.
        /// </summary>
        public static GridLayerEntity Create1x1Layer( IEntity ent )
        {
            List<GridElement> list = new List<GridElement>();

            GridElement gridElement = new GridElement( ent.InstallationID, ent.ID, 0, 0, 100, 100 );

			list.Add( gridElement );

			return new GridLayerEntity( ent.ID, ent.Name, DefaultMediaIDs.LAYERIMAGE_100, list ) { InstallationID = ent.InstallationID };
		}

		/// <summary>
		/// One large tile, two thirds wide and two thirds tall, sits at the top left; two tiles are
		/// stacked in the right column and three run along the bottom row, six in all. The float
		/// literals are the nearest single-precision values to 200/3 and 100/3, so the second
		/// column starts exactly where the large tile ends.
		/// </summary>
		private static GridLayerEntity Create1plus5Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,     0,     66.666664f, 66.666664f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 66.666664f, 0,     33.333332f, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 66.666664f, 33.333332f, 33.333332f, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,     66.666664f, 33.333332f, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 33.333332f, 66.666664f, 33.333332f, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 66.666664f, 66.666664f, 33.333332f, 33.333332f );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name,  blobID, list );

			return layEntity;
		}

		/// <summary>
		/// A 50x50 tile sits in the centre at (25,25), surrounded by twelve 25x25 tiles: full top
		/// and bottom rows of four, plus two tiles on each side in the middle rows. The large tile
		/// is at index 0.
		/// </summary>
		private static GridLayerEntity Create1plus12Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 25, 25, 50, 50 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  25, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 25, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  50, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 50, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 75, 25, 25 );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// Four 40x40 tiles fill the top-left 80x80 square. The first loop then adds a right-hand
		/// column of five 20x20 tiles at X 80, Y 0 to 80. The second loop adds four tiles along the
		/// bottom at Y 80, X 0 to 60, for 13 tiles in total. The bottom loop stops at four because
		/// the corner at (80,80) already holds the column's last tile (r = 4).
		/// </summary>
		private static GridLayerEntity Create4plus9Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,  0,  40, 40 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 40, 0,  40, 40 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  40, 40, 40 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 40, 40, 40, 40 );
			list.Add( singleElement );
			for( int r = 0; r < 5; r++ ) {
				singleElement = new GridElement( Guid.Empty, 0, 80, ( r * 20 ), 20, 20 );
				list.Add( singleElement );
			}
			for( int c = 0; c < 4; c++ ) {
				singleElement = new GridElement( Guid.Empty, 0, ( c * 20 ), 80, 20, 20 );
				list.Add( singleElement );
			}

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// Rows of four 25x25 tiles at the top (Y 0) and bottom (Y 75) frame two 50x50 tiles side
		/// by side in the middle band from Y 25 to 75, ten tiles in all.
		/// </summary>
		private static GridLayerEntity Create2plus8Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,  0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 0,  25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  25, 50, 50 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 25, 50, 50 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 75, 25, 25 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 75, 25, 25 );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// Two half-width tiles share the top half and a single full-width tile spans the bottom
		/// half, so the widest tile is listed last.
		/// </summary>
		private static GridLayerEntity Create1plus2Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,   0, 50,  50 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50,  0, 50,  50 );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  50, 100, 50 );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// A tile 75 wide and two thirds tall sits at the top left, with two 25-wide tiles stacked
		/// to its right and a bottom row of four 25-wide tiles, each one third tall: seven tiles.
		/// </summary>
		private static GridLayerEntity Create1plus6Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,  0,  75, 66.666664f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 0,  25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 33.333332f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// A tile 75 wide on the left spans the full height, and three equal tiles are stacked in
		/// the 25-wide right column.
		/// </summary>
		private static GridLayerEntity Create1plus3Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement sngElement = new GridElement( Guid.Empty, 0,  0,  0,  75, 100 );
			list.Add( sngElement );
			sngElement = new GridElement( Guid.Empty, 0,  75, 0,  25, 33.333332f );
			list.Add( sngElement );
			sngElement = new GridElement( Guid.Empty, 0,  75, 33.333332f, 25,  33.333332f );
			list.Add( sngElement );
			sngElement = new GridElement( Guid.Empty, 0,  75, 66.666664f, 25,  33.333332f );
			list.Add( sngElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// A 50-wide, two-thirds-tall tile sits at X 25 across the top two rows, flanked by 25-wide
		/// tiles on both sides in each of those rows, with four tiles along the bottom third. The
		/// large tile is second in the list, after the top-left tile.
		/// </summary>
		private static GridLayerEntity Create1plus8Layer( long id, string name, long blobID )
		{
			List<GridElement> list = new List<GridElement>();

			GridElement singleElement = new GridElement( Guid.Empty, 0, 0,  0,  25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 0,  50, 66.666664f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 0,  25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  33.333332f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 33.333332f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 0,  66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 25, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 50, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );
			singleElement = new GridElement( Guid.Empty, 0, 75, 66.666664f, 25, 33.333332f );
			list.Add( singleElement );

			GridLayerEntity layEntity = new GridLayerEntity( id, name, blobID, list );

			return layEntity;
		}

		/// <summary>
		/// Splits the 0-100 area into equal cells, row by row from the top left. For 3 rows and 4
		/// columns, the width is 25 and the height 33.333332, and the cell at r = 1, c = 2 lands at
		/// X 50, Y 33.333332. The list then holds 12 tiles, with index r * columns + c. A zero
		/// count gives an infinite float size but the loops add no tiles, and negative counts also
		/// add none.
		/// </summary>
		public static GridLayerEntity createRegularRowsxColumnsLayer( long id, string name, long blobID, int rowCount, int columnCount )
		{
			int columns = columnCount; //width
			int rows = rowCount;    //height

			float width = 100f / columns;
			float height = 100f / rows;

			List<GridElement> list = new List<GridElement>();
			GridElement gridElement;
			for( int r = 0; r < rows; r++ ) {
				for( int c = 0; c < columns; c++ ) {
					gridElement = new GridElement( Guid.Empty, 0, c * width, r * height, width, height );
					list.Add( gridElement );
				}
			}
			
            return new GridLayerEntity( id, name, blobID, list );
		}

		#endregion --- public methods ---

		#region	protected methods

		/// <summary>
		/// Returns a blank instance with empty tile lists. doCopy appends to the copy's lists
		/// rather than replacing them, so it relies on receiving such a blank instance.
		/// </summary>
		protected override IEntity createCopy()
		{
			string methodStamp = "[" + getName() + ".createCopy]";

			return new GridLayerEntity();
		}

		/// <summary>
		/// Copies the in-memory videowall fields and all three tile lists into copy, then lets the
		/// base class copy its own state. Each tile is rebuilt from installation ID, ID and
		/// geometry only. Border flags, alarm zone index on the tile and videowall alarm data
		/// therefore return to their defaults. Alarm zone entries get no running timer, unlike
		/// AlarmZoneGridElement.Copy. A copy that is not a GridLayerEntity receives only the base
		/// copy.
		/// </summary>
		protected override void doCopy( ref IEntity copy )
		{
			string methodStamp = "[" + getName() + ".doCopy]";

			if( copy is GridLayerEntity ) {
				GridLayerEntity lay = ( GridLayerEntity ) copy;

				lay.VideowallObjectID = this.VideowallObjectID;
				lay.VideowallScreenModuleID = this.VideowallScreenModuleID;
				lay.VideowallScreenModuleInstallationID = this.VideowallScreenModuleInstallationID;
				lay.OriginalEntityID = this.OriginalEntityID;

				foreach( GridElement ge in this.GridElements ) {
					lay.GridElements.Add( new GridElement( ge.InstallationID, ge.ID, ge.X, ge.Y, ge.Width, ge.Height ) );
				}
				foreach( GridElement fge in this.FocusTileGridElements ) {
					lay.FocusTileGridElements.Add( new GridElement( fge.InstallationID, fge.ID, fge.X, fge.Y, fge.Width, fge.Height ) );
				}
				foreach( AlarmZoneGridElement altge in this.AlarmZoneGridElements ) {
					lay.AlarmZoneGridElements.Add( new AlarmZoneGridElement( altge.AlarmZoneIndex, new GridElement( altge.GridElement.InstallationID, altge.GridElement.ID, altge.GridElement.X, altge.GridElement.Y, altge.GridElement.Width, altge.GridElement.Height ) ) );
				}
			}

			base.doCopy( ref copy );
		}

		#endregion	protected methods
	}

    /// <summary>
    /// Adds no members and behaves as a GridLayerEntity. The XmlInclude on GridLayerEntity lets
    /// XmlSerializer read it where the base type is declared.
    /// </summary>
    [Serializable]
    [Obsolete("We Only need this Entity for Backward Compatibility, do not use")]
    public class VideowallLayerEntity: GridLayerEntity
    {
         
        public VideowallLayerEntity()
        {

        }

    }


    /// <summary>
    /// One tile: a rectangle on the layer's 0-100 scale and the entity it refers to, identified by
    /// installation and ID, plus display state for alarm and selection borders. Equality comes in
    /// four strengths. Equals checks identity and geometry, and EqualsWithBorders adds the display
    /// state. EqualsDimensionAndPosition checks geometry only, and EqualsEntityIDandInstallationID
    /// checks identity only.
    /// </summary>
    [Serializable]
	public class GridElement
	{
		public Guid InstallationID;

		public long ID;

		public float X;
		public float Y;
		public float Width;
		public float Height;

		/// <summary>
		/// Border state is ignored by Equals and GetHashCode. The copy routines in this file don't
		/// carry it over, because they pass only identity and geometry to the constructor.
		/// </summary>
		public bool AlarmBorderBlinking;
		public int AlarmZoneIndex;

		public bool SelectedBorder;

		/// <summary>
		/// List of cameras to show on the Videowall. This value is set for hardware cameras,
		/// configured in camera sequences (division 3), whenever an alarm is triggered.
		/// </summary>
		public List<long> VideowallAlarmCameraIDs = new List<long>();
		/// <summary>
		/// InstallationID of source for VideowallAlarmCameraIDs. Set to Guid.Empty if no alarm is running.
		/// </summary>
		public Guid VideowallAlarmInstallationID = Guid.Empty;

		/// <summary>
		/// Used by XmlSerializer. It sets the same values the field defaults already give, leaving
		/// the border flags false and AlarmZoneIndex 0.
		/// </summary>
		public GridElement()
		{
			InstallationID = Guid.Empty;
			ID = 0;
			X = 0;
			Y = 0;
			Width = 0;
			Height = 0;
		}
		public GridElement( Guid installationID, long ID, float x, float y, float width, float height )
		{
			this.InstallationID = installationID;
			this.ID = ID;
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Floats are compared exactly, so coordinates that differ only in the last bit make tiles
		/// unequal.
		/// </summary>
		public override bool Equals( object obj )
		{
			GridElement other = obj as GridElement;

			if( other == null ) {
				return false;
			}
			if( InstallationID.Equals( other.InstallationID ) == false ) {
				return false;
			}
			if( ID != other.ID ) {
				return false;
			}
			if( X != other.X ) {
				return false;
			}
			if( Y != other.Y ) {
				return false;
			}
			if( Width != other.Width ) {
				return false;
			}
			if( Height != other.Height ) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Adds the border flags, alarm zone index and videowall alarm fields to the Equals checks.
		/// The camera lists are compared in order, element by element, only when both are non-null.
		/// If either list is null, they are skipped and the result rests on the other fields.
		/// </summary>
		public bool EqualsWithBorders( object obj )
		{
			GridElement other = obj as GridElement;

			if( other == null ) {
				return false;
			}
			if( InstallationID.Equals( other.InstallationID ) == false ) {
				return false;
			}
			if( ID != other.ID ) {
				return false;
			}
			if( X != other.X ) {
				return false;
			}
			if( Y != other.Y ) {
				return false;
			}
			if( Width != other.Width ) {
				return false;
			}
			if( Height != other.Height ) {
				return false;
			}
			if( AlarmBorderBlinking != other.AlarmBorderBlinking ) {
				return false;
			}
			if( AlarmZoneIndex != other.AlarmZoneIndex ) {
				return false;
			}
			if( SelectedBorder != other.SelectedBorder ) {
				return false;
			}
			if( VideowallAlarmInstallationID != other.VideowallAlarmInstallationID ) {
				return false;
			}
			if( VideowallAlarmCameraIDs != null && other.VideowallAlarmCameraIDs != null ) {
				if( VideowallAlarmCameraIDs.Count != other.VideowallAlarmCameraIDs.Count ) {
					return false;
				}
				for( int i = 0; i < VideowallAlarmCameraIDs.Count; i++ ) {
					if( VideowallAlarmCameraIDs[ i ] != other.VideowallAlarmCameraIDs[ i ] ) {
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Geometry only, ignoring which entity fills the tile, so tiles from different layers at
		/// the same place match whatever their content.
		/// </summary>
		public bool EqualsDimensionAndPosition( object obj )
		{
			GridElement other = obj as GridElement;

			if( other == null ) {
				return false;
			}

			if( X != other.X ) {
				return false;
			}
			if( Y != other.Y ) {
				return false;
			}
			if( Width != other.Width ) {
				return false;
			}
			if( Height != other.Height ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Identity only, ignoring where the tile sits; the same two fields feed GetHashCode.
		/// </summary>
		public bool EqualsEntityIDandInstallationID( object obj )
		{
			GridElement other = obj as GridElement;

			if( other == null ) {
				return false;
			}
			if( InstallationID.Equals( other.InstallationID ) == false ) {
				return false;
			}
			if( ID != other.ID ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks if the grid elements intersects
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>true if the elements intersects, take notice that two elements that only have the same borders does not intersect</returns>
		public bool IntersectWith( object obj )
		{
			GridElement other = obj as GridElement;

			if( other == null ) {
				return false;
			}

			// Open-interval overlap on both axes: the strict comparisons mean tiles that only
			// share an edge don't count. Example: this at X 0, Width 50 and other at X 50. The
			// test 0 < 100 holds but 50 > 50 fails, so the result is false.
			if( ( this.X < ( other.X + other.Width ) ) &&
				( ( this.X + this.Width ) > other.X ) &&
				( this.Y < ( other.Y + other.Height ) ) &&
				( ( this.Y + this.Height ) > other.Y ) ) {
				// Elements intersects
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks if this grid element is empty 
		/// The InstallationID is empty and the ID is not positive
		/// </summary>
		/// <returns>true if the element is empty</returns>
		public bool IsEmpty()
		{
			// Tiles made by the layout factories here carry Guid.Empty and ID 0, so they all
			// report empty until their identity is set.
			if( Guid.Empty.Equals( InstallationID ) && ID <= 0 ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the hash code of this instance. 
		/// </summary>
		/// <returns>hash code of the instance</returns>
		public override int GetHashCode()
		{

			// Uses only identity fields that Equals also checks, so tiles that are equal share a
			// hash; tiles showing the same entity at different positions collide. The sum wraps on
			// overflow in the default unchecked context.
			return ( InstallationID.GetHashCode()
					+ ID.GetHashCode() );

		}
	}
	/// <summary>
	/// Pairs a tile with an alarm zone index and an optional countdown. SetVideowallAlarmZoneTimer
	/// starts a Windows Forms timer; on expiry it stops itself and calls the stored handler with
	/// this object as sender. The Tick event is raised on the thread running the message loop.
	/// GetRemainingAlarmTime and Copy let a running countdown carry over to a new instance.
	/// </summary>
	public class AlarmZoneGridElement
	{
		public GridElement GridElement;
		public int AlarmZoneIndex;

		private EventHandler MyStopEventHandler;
		private DateTime myStartTime;
		/// <summary>
		/// Created up front so that GetRemainingAlarmTime and ResetVideowallAlarmZoneTimer can be
		/// called before any alarm is set; a disabled timer reports zero remaining time.
		/// </summary>
		private System.Windows.Forms.Timer MyVideowallAlarmTimer = new System.Windows.Forms.Timer();

		public AlarmZoneGridElement( int AlarmZoneIndex, GridElement GridElement )
		{
			this.AlarmZoneIndex = AlarmZoneIndex;
			this.GridElement = GridElement;
		}

		/// <summary>
		/// Returns the interval minus the milliseconds elapsed since myStartTime. With an interval
		/// of 30000 and 12000 ms elapsed, it returns 18000. If the tick runs late, the result can
		/// be negative. When the timer is disabled, it returns 0.
		/// </summary>
		public int GetRemainingAlarmTime()
		{
			if( MyVideowallAlarmTimer != null && MyVideowallAlarmTimer.Enabled ) {
				TimeSpan TimeFromStart = DateTime.Now - myStartTime;
				return MyVideowallAlarmTimer.Interval - ( int ) TimeFromStart.TotalMilliseconds;
			}

			return 0;
		}

		/// <summary>
		/// Replaces the timer outright. Disposing the old one stops it and drops its Tick
		/// subscription, so an earlier countdown never fires. With a remaining time of zero or
		/// less, the new timer stays disabled and the previously stored handler is kept. Otherwise
		/// the handler is stored and the countdown starts from now.
		/// </summary>
		public void SetVideowallAlarmZoneTimer( EventHandler MyStopEventHandler, int RemainingAlarmTime )
		{
			MyVideowallAlarmTimer.Dispose();
			MyVideowallAlarmTimer = new System.Windows.Forms.Timer();
			if( RemainingAlarmTime > 0 ) {
				this.MyStopEventHandler = MyStopEventHandler;
				MyVideowallAlarmTimer.Tick += new EventHandler( MyVideowallAlarmTimer_Tick );
				MyVideowallAlarmTimer.Interval = RemainingAlarmTime;
				MyVideowallAlarmTimer.Enabled = true;
				MyVideowallAlarmTimer.Start();
				myStartTime = DateTime.Now;
			}
		}

		/// <summary>
		/// Stops the timer before notifying, so the handler runs once for each countdown that
		/// SetVideowallAlarmZoneTimer started.
		/// </summary>
		private void MyVideowallAlarmTimer_Tick( object sender, EventArgs e )
		{
			ResetVideowallAlarmZoneTimer();

			if( MyStopEventHandler != null ) {
				MyStopEventHandler( this, new EventArgs() );
			}
		}

		/// <summary>
		/// Stops the countdown without disposing the timer or clearing the handler, so
		/// GetRemainingAlarmTime returns 0 afterwards.
		/// </summary>
		public void ResetVideowallAlarmZoneTimer()
		{
			MyVideowallAlarmTimer.Stop();
			MyVideowallAlarmTimer.Enabled = false;
		}

		/// <summary>
		/// Rebuilds the tile from identity and geometry only, and starts a fresh timer with the
		/// time left here, sharing the same stop handler. Example: 18000 ms left gives the copy an
		/// 18000 ms countdown. If no countdown is running, or it has run past the interval, the
		/// copy's timer stays off.
		/// </summary>
		public AlarmZoneGridElement Copy()
		{
			AlarmZoneGridElement temp = new AlarmZoneGridElement( AlarmZoneIndex, new GridElement( this.GridElement.InstallationID, this.GridElement.ID, this.GridElement.X, this.GridElement.Y, this.GridElement.Width, this.GridElement.Height ) );
			temp.SetVideowallAlarmZoneTimer( MyStopEventHandler, GetRemainingAlarmTime() );
			return temp;
		}

		/// <summary>
		/// Compares the wrapped tile against obj cast to GridElement, so only a GridElement
		/// argument can match. An argument of any other type throws InvalidCastException inside the
		/// try and yields false.
		/// </summary>
		public override bool Equals( object obj )
		{
			try {
				return this.GridElement.Equals( ( GridElement ) obj );
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Delegates to the wrapped tile's hash, in line with Equals, which also looks only at the
		/// wrapped GridElement.
		/// </summary>
		public override int GetHashCode()
		{
			return this.GridElement.GetHashCode();
		}
	}
    
    /// <summary>
    /// An archive layer with no tiles or members of its own. The parameterless constructor gives ID
    /// -1, the name "ArchiveLayer" and media ID -1.
    /// </summary>
    [Serializable]
	public class ArchiveLayerEntity : Entity
	{		
		public ArchiveLayerEntity()
			: base(-1, "ArchiveLayer", LayerType.ARCHIVE, -1)
		{
			
		}				
	}
}
