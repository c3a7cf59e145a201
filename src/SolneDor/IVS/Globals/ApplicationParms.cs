/*
 * Defines fixed catalog data for device setup: audio codec names, manufacturer display names with
 * an ordered list for selection, and an immutable camera type definition. Codec and manufacturer
 * constants are plain strings, so matching them is ordinary string comparison, exact in spacing
 * and case. MANUFACTURERS.GetList supplies the order in which names are offered, and
 * VIDEO_CAMERA_DEFINITION bundles one camera type's settings, set once through its constructor.
 */
using System;

namespace SolneDor.IVS.Globals
{
    #region AUDIO_CODECS data definition
    /// <summary>
    /// Data definitions for audio codecs.
    /// </summary>
    public class AUDIO_CODECS
    {
        /// <summary>Device does not support audio</summary>
        public const string None = "";
        /// <summary>DG 1.2: G711 PCMU/8000 4096</summary>
        public const string G711 = "G711";
        /// <summary>DG 1.3: G726 (G726-32 interpretes as G711 by initiator)</summary>
        public const string G726 = "G726";
        /// <summary>DG 1.4: AAC</summary>
        public const string AAC = "AAC";
        /// <summary>DG 1.4: Raw PCM</summary>
        public const string PCM = "PCM";
    }
    #endregion

    /// <summary>
    /// Holds manufacturer names as shown to users. GetList returns a chosen subset in a chosen
    /// order, not every constant here.
    /// </summary>
    public class MANUFACTURERS
    {
        /// <summary>
        /// Of the names in this class, BARCO, EYEVIS, VCS, WEBEYE and DLINK are absent from
        /// GetList. Every other name appears there once.
        /// </summary>
        public const string AXIS = "Axis";
        public const string ARH = "ARH";
        public const string BARCO = "Barco";
        public const string BECKHOFF = "Beckhoff";
        public const string BEHNKE = "Behnke";
        public const string EYEVIS = "eyevis";
        public const string JVC = "JVC";
        public const string MOBOTIX = "Mobotix";
        public const string PANASONIC = "Panasonic";
        public const string SONY = "Sony";
        /// <summary>
        /// Padded with spaces, so it never equals BOSCH ("Bosch/VCS") under exact comparison.
        /// GetList uses BOSCH and leaves this one out.
        /// </summary>
        public const string VCS = " Bosch/VCS ";
        public const string WEBEYE = "WebEye";

        public const string SOLNEDOR = "SolneDor";
        public const string SOLNEDOR_VERTICALS = "SolneDor Verticals";
        public const string SOLNEDOR_VA = "SolneDor Video Analytics";
        public const string SOLNEDOR_3rdParty = "3rd Party Interface";
        public const string ADVANTECH = "Advantech";
        public const string ARECONT = "Arecont Vision";
        public const string ACTI = "ACTi";
        public const string CONVISION = "Convision";
        public const string GRANDEYE = "Grandeye";
        public const string IQINVISION = "IQinvision";
        public const string HIKVISION = "Hikvision";
        public const string LUMENERA = "Lumenera";
        public const string DALLMEIER = "Dallmeier";
        public const string BASLER = "Basler";
        public const string BOSCH = "Bosch/VCS";
        public const string SAMSUNG = "Samsung";
        public const string SANYO = "Sanyo";
        public const string SCHNEIDER_INTERCOM = "Schneider Intercom";
        public const string COMMEND = "Commend";
        public const string VIVOTEK = "Vivotek";
        public const string SANTEC = "Santec";
        public const string SIEMENS = "Siemens";
        public const string PCS = "PCS Convision";
        public const string PELCO = "Pelco";
        public const string GANZ = "Ganz";
        public const string ACUTVISTA = "Acutvista";
        public const string SIQURA = "Siqura";
        public const string APER = "Aper";
        public const string UDP = "UDP";
        public const string IQLE = "IQLE";
        public const string RIVA = "Riva";
        public const string LG = "LG";
        public const string IDS = "IDS";
        public const string GRUNDIG = "Grundig";
        public const string CANON = "Canon";
        public const string LTV = "LTV";
        public const string INTERLOGIX = "Interlogix";
        public const string AMERICANDYNAMICS = "American Dynamics";
        public const string ETROVISION = "Etrovision";
        public const string WAGO = "Wago";
        public const string NORBAIN_VISTA = "VISTA";
        public const string DLINK = "D-Link";
        public const string ONVIF = "Onvif";
        public const string GENERICVIDEO = "Generic Video";

        /// <summary>
        /// GetList returns this as an ordinary entry, so code that reads a selected item can
        /// receive this dash text instead of a manufacturer.
        /// </summary>
        public const string SEPARATOR = "-------------------------- ";

        /// <summary>
        /// Builds a new array on each call, so callers may reorder or change it without affecting
        /// later calls.
        /// </summary>
        public static string[] GetList()
        {
            // Puts the third-party, generic and own entries first, then SEPARATOR, then the
            // vendors in mostly alphabetical order by display text (PCS follows PELCO, and VISTA
            // follows UDP).
            return new string[] 
            {	
                SOLNEDOR_3rdParty,
                GENERICVIDEO,
                ONVIF,
                SOLNEDOR, 
                SOLNEDOR_VERTICALS, 
                SOLNEDOR_VA,
                SEPARATOR,
                ACTI, 
                ACUTVISTA,
                ADVANTECH,
                AMERICANDYNAMICS,
                APER,
                ARECONT, 
                ARH,
                AXIS, 
                BASLER,
                BECKHOFF, 
                BEHNKE,
                BOSCH, 
                CANON,
                CONVISION, 
                COMMEND,
                DALLMEIER,
                ETROVISION,
                GANZ,
                GRANDEYE,
                GRUNDIG,
                HIKVISION,
                IDS,
                INTERLOGIX, 
                IQINVISION,
                IQLE, 
                JVC, 
                LG,
                LUMENERA,
                LTV,
                MOBOTIX, 
                PANASONIC, 
                PELCO,
                PCS,
                RIVA,
                SAMSUNG,
                SANTEC,
                SANYO,
                SCHNEIDER_INTERCOM,
                SIEMENS, 
                SIQURA, 
                SONY,
                UDP,
                NORBAIN_VISTA,
                VIVOTEK,
                WAGO
            };
        }
    }
    /// <summary>
    /// Camera type definition
    /// </summary>
    public class VIDEO_CAMERA_DEFINITION
    {
        /// <summary>
        /// Set only by the constructor; being readonly, a definition cannot change after creation.
        /// </summary>
        public readonly EntityType Type;
        public readonly BlobID DefaultMediaID;
        public readonly string Name;
        public readonly VsFeatures Features;
        public readonly string DefaultDisplayMode;
        public readonly bool PreferAbsolutePZT;

        /// <summary>
        /// Stores each argument as given without checks; a null name makes ToString return null.
        /// </summary>
        public VIDEO_CAMERA_DEFINITION(EntityType type,
            BlobID defaultMediaID,
            string name,
            VsFeatures features,
            string defaultDisplayMode,
            bool preferAbsolutePZT
            )
        {
            this.Type = type;
            this.DefaultMediaID = defaultMediaID;
            this.Name = name;
            this.Features = features;
            this.DefaultDisplayMode = defaultDisplayMode;
            this.PreferAbsolutePZT = preferAbsolutePZT;
        }

        public override string ToString()
        {
            // Makes the name the text shown wherever the object is turned into a string.
            return this.Name;
        }
    }
}
