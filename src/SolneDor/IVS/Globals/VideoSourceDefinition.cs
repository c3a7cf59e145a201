/*
 * Holds camera type definitions whose values can be set only from inside the class. Data and
 * ColumnNames export one object as a row of strings, and Code turns such rows into C# source that
 * implements allDefinitions for this partial class. When that source is compiled in, the static
 * constructor runs allDefinitions once to fill the shared list that GetAll exposes. CreateFrom
 * builds fresh objects from VIDEO_CAMERA_DEFINITION, and Equals checks one object field by field
 * against such a definition. The list must exist before allDefinitions runs, because the generated
 * body adds straight to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace SolneDor.IVS.Globals
{
    // Not yet in use. Use it only if you need it,
    // for example in an export program.
    // The central global definition
    // is in the VIDEO_CAMERA_DEFINITION

    [Obsolete( "Not yet in use, use VIDEO_CAMERA_DEFINITION" )]
    public partial class VideoSourceDefinition : IExportObject
    {
        #region private and internal

        #region static

        /// <summary>
        /// Fills the list once per AppDomain, from the allDefinitions body, before any static
        /// member is used.
        /// </summary>
        static VideoSourceDefinition()
        {
            // Must come before the allDefinitions call: the generated body calls
            // _allDefinitions.Add, so swapping the two lines would throw a NullReferenceException
            // on the first entry.
            _allDefinitions = new List<VideoSourceDefinition>( );

            // Any exception thrown by the generated body here surfaces as a
            // TypeInitializationException on the first use of the type, and the type then stays
            // unusable for the rest of the AppDomain.
            allDefinitions( );
        }

        /// <summary>
        /// Shared by all callers and written only during static construction, which the runtime
        /// runs once, so its content is fixed once the type is initialised.
        /// </summary>
        private static List<VideoSourceDefinition> _allDefinitions;

        /// <summary>
        /// Declared here without a body, so GetAll returns an empty collection. Code produced by
        /// IExportObject.Code implements this method and adds one entry per row.
        /// </summary>
        static partial void allDefinitions( );

        #endregion
        #endregion

        #region public 

        #region properties

        /// <summary>
        /// All setters are private, so values come only from code inside this class: the object
        /// initializer in CreateFrom or the generated allDefinitions body.
        /// </summary>
        public EntityType Type { get; private set; }

        /// <summary>
        /// Exported through the enum's ToString, which gives the member name for a defined value
        /// and a number otherwise; GetBlobID accepts both forms when the row is turned back into
        /// code.
        /// </summary>
        public BlobID DefaultMediaID { get; private set; }

        /// <summary>
        /// Also the result of ToString, so an object whose Name was never set prints as null.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Kept as the text label; Code maps the exported label to a DISPLAY_MODE member through
        /// GetDisplayMode, which knows only "Fill Container" and "Auto".
        /// </summary>
        public string DefaultDisplayMode { get; private set; }

        #region Features
        public bool PreferAbsolutePTZ { get; private set; }

        /// <summary>
        /// Each capability flag is copied from def.Features in CreateFrom. In Code it goes through
        /// GetBoolForCode, so an empty cell becomes false and "x" becomes true.
        /// </summary>
        public bool CanContinuousPan { get; private set; }

        public bool CanContinuousTilt { get; private set; }

        public bool CanContinuousZoom { get; private set; }

        public bool CanAbsolutePan { get; private set; }

        public bool CanAbsoluteTilt { get; private set; }

        public bool CanAbsoluteZoom { get; private set; }

        public bool CanRelativePan { get; private set; }

        public bool CanRelativeTilt { get; private set; }

        public bool CanRelativeZoom { get; private set; }

        public bool CanFocus { get; private set; }

        public bool CanAutoFocus { get; private set; }

        public bool CanIris { get; private set; }

        public bool CanAutoIris { get; private set; }

        public bool CanNullLux { get; private set; }

        public bool CanPreset { get; private set; }

        /// <summary>
        /// Nothing in this class checks that a minimum is at most its maximum; the values are
        /// stored and exported as given.
        /// </summary>
        public int MinPan { get; private set; }

        public int MaxPan { get; private set; }

        public int MinTilt { get; private set; }

        public int MaxTilt { get; private set; }

        public int MinZoom { get; private set; }

        public int MaxZoom { get; private set; }

        public int MinSpeed { get; private set; }

        public int MaxSpeed { get; private set; }

        /// <summary>
        /// The three PTZ level values are long, so Code reads them with long.Parse and accepts
        /// numbers beyond the int range, such as 3000000000.
        /// </summary>
        public long PTZMinContinuousLevel { get; private set; }

        public long PTZMaxContinuousLevel { get; private set; }

        public long PTZContinuousSpeedFactor { get; private set; }
        #endregion

        #endregion

        #region methods

        /// <summary>
        /// Returns Name unchanged, so lists that show these objects display the camera type name.
        /// </summary>
        public override string ToString( )
        {
            return Name;
        }
        #region static

        /// <summary>
        /// Wraps the shared list read-only, so callers cannot add or remove definitions.
        /// </summary>
        public static IEnumerable<VideoSourceDefinition> GetAll( )
        {
            // The wrapper is a view over the list, not a copy, and a new wrapper is made on each
            // call; the contents match whatever the static constructor added.
            return new ReadOnlyCollection<VideoSourceDefinition>( _allDefinitions );
        }

        /// <summary>
        /// Create veriion of defintions containing all VideoSourceDefintions
        /// The used data is the TYPE defintions and it includes also features
        /// from their drivers and restrictions by the PluginCenter.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<VideoSourceDefinition> GetAllFromDEFINITIONS()
        {
            // Runs lazily because of yield: DEFINITIONS.VideoCameras is read only when enumeration
            // starts. Each enumeration builds new objects and never adds them to _allDefinitions.
            foreach ( VIDEO_CAMERA_DEFINITION vcd in DEFINITIONS.VideoCameras )
            {
                // A null element in VideoCameras would throw here, because CreateFrom reads
                // def.Type without a check.
                yield return VideoSourceDefinition.CreateFrom( vcd );
            }
        }

        // can not be compared, because this code ist mostly generated and the
        // original definitions have an ".Equals( ... )" function itself now (may 12. 2011) 
        public static VideoSourceDefinition CreateFrom( VIDEO_CAMERA_DEFINITION def )
        {
            // Copies every field one to one, with PreferAbsolutePZT on the source mapped to
            // PreferAbsolutePTZ. Features is read for each field, so def.Features must not be
            // null.
            return 
                       new VideoSourceDefinition( )
                       {
                           Type = def.Type
                         , Name = def.Name
                         , DefaultMediaID = def.DefaultMediaID
                         , DefaultDisplayMode = def.DefaultDisplayMode
                         , PreferAbsolutePTZ = def.PreferAbsolutePZT
                         , CanContinuousPan = def.Features.CanContinuousPan
                         , CanContinuousTilt = def.Features.CanContinuousTilt
                         , CanContinuousZoom = def.Features.CanContinuousZoom
                         , CanAbsolutePan = def.Features.CanAbsolutePan
                         , CanAbsoluteTilt = def.Features.CanAbsoluteTilt
                         , CanAbsoluteZoom = def.Features.CanAbsoluteZoom
                         , CanRelativePan = def.Features.CanRelativePan
                         , CanRelativeTilt = def.Features.CanRelativeTilt
                         , CanRelativeZoom = def.Features.CanRelativeZoom
                         , CanFocus = def.Features.CanFocus
                         , CanAutoFocus = def.Features.CanAutoFocus
                         , CanIris = def.Features.CanIris
                         , CanAutoIris = def.Features.CanAutoIris
                         , CanNullLux = def.Features.CanNullLux
                         , CanPreset = def.Features.CanPreset
                         , MinPan = def.Features.MinPan
                         , MaxPan = def.Features.MaxPan
                         , MinTilt = def.Features.MinTilt
                         , MaxTilt = def.Features.MaxTilt
                         , MinZoom = def.Features.MinZoom
                         , MaxZoom = def.Features.MaxZoom
                         , MinSpeed = def.Features.MinSpeed
                         , MaxSpeed = def.Features.MaxSpeed
                         , PTZMinContinuousLevel = def.Features.PTZMinContinuousLevel
                         , PTZMaxContinuousLevel = def.Features.PTZMaxContinuousLevel
                         , PTZContinuousSpeedFactor = def.Features.PTZContinuousSpeedFactor
                       }
                   ;
        }
        #endregion

        /// <summary>
        /// Compares every copied field against the source definition and stops at the first
        /// difference. Returns false for null. This overload takes the source type and does not
        /// override object.Equals.
        /// </summary>
        public bool Equals( VIDEO_CAMERA_DEFINITION vcd )
        {

            // The null check comes first so that no field of vcd is read when it is missing.
            if ( vcd == null )
            {
                return false;
            }

            // The cheap enum comparisons come before the string comparisons, and each mismatch
            // returns at once.
            if ( this.Type != vcd.Type )
            {
                return false;
            }

            if ( this.DefaultMediaID != vcd.DefaultMediaID )
            {
                return false;
            }

            // Ordinal comparison, so names that differ only in case are not equal.
            if ( !string.Equals( this.Name, vcd.Name ) )
            {
                return false;
            }

            if ( !string.Equals( this.DefaultDisplayMode, vcd.DefaultDisplayMode ) )
            {
                return false;
            }

            // The source spells this member PreferAbsolutePZT, so this line is where the two names
            // are matched.
            if ( this.PreferAbsolutePTZ != vcd.PreferAbsolutePZT )
            {
                return false;
            }

            // From here on every check reads vcd.Features, so a definition with null Features
            // throws instead of returning false.
            if ( this.CanContinuousPan != vcd.Features.CanContinuousPan )
            {
                return false;
            }

            if ( this.CanContinuousTilt != vcd.Features.CanContinuousTilt )
            {
                return false;
            }

            if ( this.CanContinuousZoom != vcd.Features.CanContinuousZoom )
            {
                return false;
            }

            if ( this.CanAbsolutePan != vcd.Features.CanAbsolutePan )
            {
                return false;
            }

            if ( this.CanAbsoluteTilt != vcd.Features.CanAbsoluteTilt )
            {
                return false;
            }

            if ( this.CanAbsoluteZoom != vcd.Features.CanAbsoluteZoom )
            {
                return false;
            }

            if ( this.CanRelativePan != vcd.Features.CanRelativePan )
            {
                return false;
            }

            if ( this.CanRelativeTilt != vcd.Features.CanRelativeTilt )
            {
                return false;
            }

            if ( this.CanRelativeZoom != vcd.Features.CanRelativeZoom )
            {
                return false;
            }

            if ( this.CanFocus != vcd.Features.CanFocus )
            {
                return false;
            }

            if ( this.CanAutoFocus != vcd.Features.CanAutoFocus )
            {
                return false;
            }

            if ( this.CanIris != vcd.Features.CanIris )
            {
                return false;
            }

            if ( this.CanAutoIris != vcd.Features.CanAutoIris )
            {
                return false;
            }

            if ( this.CanNullLux != vcd.Features.CanNullLux )
            {
                return false;
            }

            if ( this.CanPreset != vcd.Features.CanPreset )
            {
                return false;
            }

            // The integer ranges must match exactly; no tolerance is applied.
            if ( this.MinPan != vcd.Features.MinPan )
            {
                return false;
            }

            if ( this.MaxPan != vcd.Features.MaxPan )
            {
                return false;
            }

            if ( this.MinTilt != vcd.Features.MinTilt )
            {
                return false;
            }

            if ( this.MaxTilt != vcd.Features.MaxTilt )
            {
                return false;
            }

            if ( this.MinZoom != vcd.Features.MinZoom )
            {
                return false;
            }

            if ( this.MaxZoom != vcd.Features.MaxZoom )
            {
                return false;
            }

            if ( this.MinSpeed != vcd.Features.MinSpeed )
            {
                return false;
            }

            if ( this.MaxSpeed != vcd.Features.MaxSpeed )
            {
                return false;
            }

            // The long PTZ values are compared last, after all boolean and int fields have
            // matched.
            if ( this.PTZMinContinuousLevel != vcd.Features.PTZMinContinuousLevel )
            {
                return false;
            }

            if ( this.PTZMaxContinuousLevel != vcd.Features.PTZMaxContinuousLevel )
            {
                return false;
            }

            if ( this.PTZContinuousSpeedFactor != vcd.Features.PTZContinuousSpeedFactor )
            {
                return false;
            }

            // all properties are equal
            return true;
        }
        #endregion
        #endregion

        #region IExportObject
        /// <summary>
        /// Column order must match the values in Data and the order in which Code reads each row.
        /// </summary>
        IEnumerable<string> IExportObject.ColumnNames
        {
            // Holds 31 names. Their text is not read by Code, which works by position only, so
            // "MediaID" and "DisplayMode" need not match the property names.
            get
            {
                // A new list is built on each get, so a caller that changes the returned list does
                // not affect later calls.
                return new List<string> {
                    "Type"
                  , "Name"
                  , "MediaID"
                  , "DisplayMode"
                  , "PreferAbsolutePTZ"
                  , "CanContinuousPan"
                  , "CanContinuousTilt"
                  , "CanContinuousZoom"
                  , "CanAbsolutePan"
                  , "CanAbsoluteTilt"
                  , "CanAbsoluteZoom"
                  , "CanRelativePan"
                  , "CanRelativeTilt"
                  , "CanRelativeZoom"
                  , "CanFocus"
                  , "CanAutoFocus"
                  , "CanIris"
                  , "CanAutoIris"
                  , "CanNullLux"
                  , "CanPreset"
                  , "MinPan"
                  , "MaxPan"
                  , "MinTilt"
                  , "MaxTilt"
                  , "MinZoom"
                  , "MaxZoom"
                  , "MinSpeed"
                  , "MaxSpeed"
                  , "PTZMinContinuousLevel"
                  , "PTZMaxContinuousLevel"
                  , "PTZContinuousSpeedFactor"
                };
            }
        }

        /// <summary>
        /// Returns exactly one row, in column order. Booleans become "True" or "False", which
        /// GetBoolForCode reads back as true and false.
        /// </summary>
        IEnumerable<IEnumerable<string>> IExportObject.Data
        {
            // Like ColumnNames, this builds new lists on each get; Name and DefaultDisplayMode may
            // go in as null cells.
            get
            {
                return new List<IEnumerable<string>> {
                  new List<string> {
                    // Type's ToString gives the member name for a defined value, which is what
                    // Code pastes after "EntityType.".
                    this.Type.ToString( )
                  , this.Name
                  , this.DefaultMediaID.ToString( )
                  , this.DefaultDisplayMode
                  , PreferAbsolutePTZ.ToString()
                  , CanContinuousPan.ToString()
                  , CanContinuousTilt.ToString()
                  , CanContinuousZoom.ToString()
                  , CanAbsolutePan.ToString()
                  , CanAbsoluteTilt.ToString()
                  , CanAbsoluteZoom.ToString()
                  , CanRelativePan.ToString()
                  , CanRelativeTilt.ToString()
                  , CanRelativeZoom.ToString()
                  , CanFocus.ToString()
                  , CanAutoFocus.ToString()
                  , CanIris.ToString()
                  , CanAutoIris.ToString()
                  , CanNullLux.ToString()
                  , CanPreset.ToString()
                  , MinPan.ToString()
                  , MaxPan.ToString()
                  , MinTilt.ToString()
                  , MaxTilt.ToString()
                  , MinZoom.ToString()
                  , MaxZoom.ToString()
                  , MinSpeed.ToString()
                  , MaxSpeed.ToString()
                  , PTZMinContinuousLevel.ToString()
                  , PTZMaxContinuousLevel.ToString()
                  , PTZContinuousSpeedFactor.ToString()
                  }
                };
            }
        }

        /// <summary>
        /// Writes C# source for a partial class whose allDefinitions adds one VideoSourceDefinition
        /// per row. Each row must contain the 31 columns in ColumnNames order, because values are
        /// read by position and never by name.
        /// </summary>
        StringBuilder IExportObject.Code( IEnumerable<IEnumerable<string>> data )
        {
            // Local despite the underscore, so each call starts with an empty builder and the
            // output holds only the rows passed in.
            StringBuilder _sb = new StringBuilder( );

            // The header makes the output a complete compilation unit; BlobID, EntityType and
            // DISPLAY_MODE in the emitted assignments must resolve through these usings.
            _sb.AppendLine( "using System;" );
            _sb.AppendLine( "using System.Collections.Generic;" );
            _sb.AppendLine( "using System.Linq;" );
            _sb.AppendLine( "using System.Text;" );
            _sb.AppendLine( "" );
            _sb.AppendLine( "using SolneDor.IVS;" );
            _sb.AppendLine( "using SolneDor.IVS.Globals;" );
            _sb.AppendLine( "" );
            // Must match this class's namespace, or the compiler treats the emitted part as a
            // separate class and the two halves never merge.
            _sb.AppendLine( "namespace SolneDor.IVS.Globals" );
            _sb.AppendLine( "{" );
            _sb.AppendLine( "" );
            _sb.AppendLine( " // This is auto generated code." );
            _sb.AppendLine( " // Only change it, when you know what you are doing" );
            _sb.AppendLine( "" );
            // The emitted part omits the access modifier and attributes; C# merges them from the
            // other part of the partial class.
            _sb.AppendLine( "    partial class VideoSourceDefinition" );
            _sb.AppendLine( "    {" );
            // The signature must match the declaration exactly, including static, void and the
            // empty parameter list; otherwise the compiler does not link the emitted body to the
            // call in the static constructor.
            _sb.AppendLine( "        static partial void allDefinitions( )" );
            _sb.AppendLine( "        {" );
            // One local is reused for all rows; each row assigns a new object to it before setting
            // fields, so earlier entries in the list are not changed.
            _sb.AppendLine( "             VideoSourceDefinition source;" );
            _sb.AppendLine( "" );

            // With no rows the output still compiles, and allDefinitions simply adds nothing.
            foreach ( IEnumerable<string> row in data )
            {
                // Private setters are reachable from the emitted assignments because they run
                // inside the same class.
                _sb.AppendLine( "              source = new VideoSourceDefinition( );" );

                // The result of MoveNext is not checked, so a short row leaves Current invalid
                // instead of stopping here.
                IEnumerator<string> iter = row.GetEnumerator( );

                // An enumerator starts before the first element, so this first MoveNext positions
                // it on the Type column.
                iter.MoveNext( );
                // The value is pasted in as an enum member name, so it must match an EntityType
                // name exactly for the output to compile.
                _sb.AppendLine( "              source.Type = EntityType." + iter.Current + ";" );

                iter.MoveNext( );
                // The name is inserted into a string literal without escaping, so a quote or
                // backslash in it breaks the generated code.
                _sb.AppendLine( "              source.Name = \"" + iter.Current + "\";" );

                iter.MoveNext( );
                // A numeric cell is turned into a member name through Enum.GetName; any other
                // cell, such as "Foo", is used as is, giving "BlobID.Foo".
                _sb.AppendLine( "              source.DefaultMediaID = " + ExportHelper.GetBlobID( iter.Current ) + ";" );

                iter.MoveNext( );
                // Only the two known labels give a member access; every other label is emitted as
                // the bare word unknown.
                _sb.AppendLine( "              source.DefaultDisplayMode = " + ExportHelper.GetDisplayMode( iter.Current ) + ";" );

                iter.MoveNext( );
                // For example a cell "True" from Data gives true, "" gives false and "falsch"
                // gives false.
                _sb.AppendLine( "              source.PreferAbsolutePTZ = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanContinuousPan = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanContinuousTilt = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanContinuousZoom = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanAbsolutePan = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanAbsoluteTilt = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanAbsoluteZoom = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanRelativePan = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanRelativeTilt = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanRelativeZoom = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanFocus = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanAutoFocus = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanIris = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanAutoIris = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanNullLux = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.CanPreset = " + ExportHelper.GetBoolForCode( iter.Current ) + ";" );

                iter.MoveNext( );
                // Parsing here makes a non-numeric cell throw during generation instead of leaving
                // a compile error in the output, for example "12" is written as 12.
                _sb.AppendLine( "              source.MinPan = " + int.Parse( iter.Current ) + ";" );

                // Each int column follows the same pattern: one MoveNext, then parse and append,
                // in the order of ColumnNames.
                iter.MoveNext( );
                _sb.AppendLine( "              source.MaxPan = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MinTilt = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MaxTilt = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MinZoom = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MaxZoom = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MinSpeed = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.MaxSpeed = " + int.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                // The parsed number is turned back into text by concatenation, so leading zeros or
                // a plus sign in the cell do not reach the output.
                _sb.AppendLine( "              source.PTZMinContinuousLevel = " + long.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.PTZMaxContinuousLevel = " + long.Parse( iter.Current ) + ";" );

                iter.MoveNext( );
                _sb.AppendLine( "              source.PTZContinuousSpeedFactor = " + long.Parse( iter.Current ) + ";" );
                // Moves past the 31st cell and ignores the result, so extra cells in a row are
                // never read and do not cause an error.
                iter.MoveNext( );

                // Each generated entry ends by adding source to _allDefinitions, which the static
                // constructor creates before allDefinitions runs.
                _sb.AppendLine( "              _allDefinitions.Add( source );" );
                // A blank line keeps each entry visually separate in the output.
                _sb.AppendLine( "" );
            }
            // These three braces close the method, class and namespace opened in the header, in
            // that order.
            _sb.AppendLine( "        }" );
            _sb.AppendLine( "    }" );
            _sb.AppendLine( "}" );
            // Two trailing empty lines end the output; they do not affect compilation.
            _sb.AppendLine( );
            _sb.AppendLine( );

            // Returns the builder itself, so the caller decides where the text is written and may
            // append to it.
            return _sb;
        }
        #endregion
    }
}
