/*
 * Pairs a product version string with two key strings and splits the version into numeric major,
 * minor and release parts. Both constructors are private, so the static fields and the Versions51
 * table are the only VersionInfo instances. The second key is either stored as passed or, when the
 * first key has at least 36 characters, rebuilt on each read of RegistryKey2 by reordering the
 * first key's characters. ToString prints the version with both keys.
 */
using System;
using System.Linq;
using System.Text;

namespace SolneDor.IVS.Globals
{
    public class VersionInfo
    {
        /// <summary>
        /// "unknown" holds no dots, so its Major, Minor and Release all become -1, and both keys
        /// are empty.
        /// </summary>
        public static VersionInfo VERSION_UNKNOWN = new VersionInfo("unknown", "", "");
        /// <summary>
        /// "5.0.x" splits into three parts, but "x" fails to parse, so this entry reports 5, 0 and
        /// 0.
        /// </summary>
        public static VersionInfo VERSION_5_0_X = new VersionInfo("5.0.x", "802CEA62-D869-47A1-A736-1548D154F796", "26AEC208968D1A747A6351841D457F69");
        /// <summary>
        /// Entries with only two arguments get their second key from RegistryKey2. The first four
        /// pass a third argument, but every first key here has 36 characters, so RegistryKey2
        /// returns the derived string for them too. The passed value stays in _regKey2, which the
        /// getter reads only for shorter or null first keys.
        /// </summary>
        public static VersionInfo[] Versions51 = new VersionInfo[]
    {
      new VersionInfo("5.1.0", "F8733D8B-C611-4758-A111-509721A4F84A", "B8D3378F116C85741A110579124A8FA4"), 
      new VersionInfo("5.1.1", "64F450B3-6AB9-4071-8F0D-8C67DD7F2401", "3B054F469BA61704F8D0C876DDF74210"), 
      new VersionInfo("5.1.2", "58432701-EAB5-453F-B320-C2A375AA353D", "107234855BAEF3543B022C3A57AA53D3"), 
      new VersionInfo("5.1.3", "A0C20DD7-8B61-435E-9354-C3293BCC1F76", "7DD02C0A16B8E53439453C92B3CCF167"), 
      new VersionInfo("5.1.4", "889EE9B1-9237-4AD8-8F1B-830DF4F70D99"), 
      new VersionInfo("5.1.5", "FEE95824-7207-4010-80BA-76501BFA56D5"), 
      new VersionInfo("5.1.6", "330A8546-D85B-4C1E-B84B-F11E9CA11702"), 
      new VersionInfo("5.1.7", "AEE01232-2E0F-4863-B0E1-D0BE6CA4818D"), 
      new VersionInfo("5.1.8", "91703ED4-ED8F-4114-97E2-DF19164153A6"), 
      new VersionInfo("5.1.9", "9BCBCB7C-F324-454C-BEC9-6D123261A598"), 
      new VersionInfo("5.2.0", "179CA6F5-3187-441D-B09C-6399C207F507"), 
      new VersionInfo("5.2.1", "70F7E3A7-5810-468F-A8C3-3C04AD43F312"), 
      new VersionInfo("5.2.2", "36B18E91-DD2B-4910-B5C7-9403AD3764D4"), 
      new VersionInfo("5.2.3", "9DBA53B3-56F8-4E19-821B-DE5E7A33126D"), 
      new VersionInfo("5.2.4", "EFDD6CB1-9207-4DDE-8ECC-0A49747F768F"), 
      new VersionInfo("5.2.5", "99D32BC0-0250-4758-8710-7B7E918FBD25"), 
      new VersionInfo("5.2.6", "BE20C23C-65DB-4794-8625-61BF6138ACE5"), 
      new VersionInfo("5.2.7", "6B2B74EB-98A7-42AD-9FFE-C7FA86C382C2"), 
      new VersionInfo("5.2.8", "670D781C-0651-4CD6-9895-0B6D6E80434B"), 
      new VersionInfo("5.2.9", "EDFC2D43-FBA1-4ECA-9AAD-BFC5256447F2"), 
      new VersionInfo("5.2.10", "69EE8E0F-D0EE-46DA-9EE3-20AA335102E1"), 
      new VersionInfo("5.2.11", "CA177536-6259-4BD8-89DF-CA9376EE2E30"), 
      new VersionInfo("5.2.12", "8DE95720-5990-4BFE-A6F1-C63B7BF5E750"), 
      new VersionInfo("5.2.13", "D0EA6F14-D074-48BF-955D-D37F834073AF"), 
      new VersionInfo("5.2.14", "666D9F62-0C36-41D0-B576-5BD4F17FED64"), 
      new VersionInfo("5.2.15", "315F8102-26CF-45CD-8DB0-C92BA67B6AAC"), 
      new VersionInfo("5.2.16", "9452B448-E3ED-42C8-A3CC-8BDEFED87E43"), 
      new VersionInfo("5.3.0", "AC9E0B81-2282-4914-823E-12987BA7B4FF"), 
      new VersionInfo("5.3.1", "B364E63D-8EBF-4806-AEED-02177BD1F03B"), 
      new VersionInfo("5.3.2", "04C8B5E1-5039-497A-9014-F8671FA23ECD"), 
      new VersionInfo("5.3.3", "18B8D196-25D3-45CA-AA3B-02398A20192A"), 
      new VersionInfo("5.3.4", "41BA6EC2-FEC1-4533-BDE3-5A6A8F1B86EB"), 
      new VersionInfo("5.3.5", "C30F67A6-ECB9-4623-A2A9-4503786DD45D"), 
      new VersionInfo("5.3.6", "2E240C7D-B229-412D-9A8F-052AFA93CDA7"), 
      new VersionInfo("5.3.7", "B46C3B13-6288-4C45-8309-532242D66598"), 
      new VersionInfo("5.3.8", "906B027E-4F71-4A9D-B93B-B357CB89B9A5"),
      new VersionInfo("5.3.9", "A6E4201B-F963-4D1F-9E73-60833AC50E99"),
      new VersionInfo("5.4.0", "B69B21B4-6664-44DD-AF45-FFA05524A3AB"),
      new VersionInfo("5.4.1", "5166BF43-B129-4AE8-A4EB-89BCEAB481D5"),
      new VersionInfo("5.4.2", "0AEDBDFD-99B7-476F-881A-4C47AFD99236"),
      new VersionInfo("5.4.3", "8BD2F7AA-2CC8-47E6-8408-A3FB67CBEC12"),
      new VersionInfo("5.4.4", "F8BBD6F5-6240-436F-B0C8-ED0779323CB8"),
      new VersionInfo("5.4.5", "809BD498-E0C8-4C8D-9811-B4E0B69D37CD"),
      new VersionInfo("5.4.6", "32CF304D-7901-4F56-BDFD-DE5279F67A64"),
      new VersionInfo("5.4.7", "58B322BC-3249-43C7-AFF5-BE0A03DA4461"),
      new VersionInfo("5.4.8", "70B3DEB8-019F-4EF8-AE46-4C8B1CC1D2D7")
    };
        /// <summary>
        /// -1 in all three parts marks a version string that doesn't have exactly three
        /// dot-separated parts.
        /// </summary>
        private int _major;
        private int _minor;
        private int _release;
        private string _version;
        private string _regKey1;
        private string _regKey2;

        /// <summary>
        /// _regKey1 must be assigned before RegistryKey2 is read, because the getter derives from
        /// it. _regKey2 is still null at that point, so a first key under 36 characters leaves
        /// _regKey2 as the empty string.
        /// </summary>
        private VersionInfo(string version, string regKey1)
        {
            this._version = version;
            this._regKey1 = regKey1;
            this._regKey2 = this.RegistryKey2;
            this.splitVersionString();
        }

        private VersionInfo(string version, string regKey1, string regKey2)
        {
            this._version = version;
            this._regKey1 = regKey1;
            this._regKey2 = regKey2;
            this.splitVersionString();
        }

        /// <summary>
        /// Parses exactly three dot-separated parts, so "5.2.10" gives 5, 2 and 10. Any other count
        /// sets all three to -1, and a part that int.TryParse rejects becomes 0 while the others
        /// keep their parsed values.
        /// </summary>
        private void splitVersionString()
        {
            string[] strArray = this._version.Split('.');
            if (strArray.Length != 3)
            {
                this._major = -1;
                this._minor = -1;
                this._release = -1;
            }
            else
            {
                int.TryParse(strArray[0], out this._major);
                int.TryParse(strArray[1], out this._minor);
                int.TryParse(strArray[2], out this._release);
            }
        }

        public int Major
        {
            get
            {
                return this._major;
            }
        }

        public int Minor
        {
            get
            {
                return this._minor;
            }
        }

        public int Release
        {
            get
            {
                return this._release;
            }
        }

        public string Version
        {
            get
            {
                return this._version;
            }
        }

        public string RegistryKey1
        {
            get
            {
                return this._regKey1;
            }
        }

        public string RegistryKey2
        {
            get
            {
                // A first key that is null or under 36 characters can't be rearranged, since the
                // steps below read up to index 35; the stored second key is returned instead, or
                // an empty string when that is null.
                if (this._regKey1 == null || this._regKey1.Length < 36)
                    return this._regKey2 != null ? this._regKey2 : "";
                // Builds 32 characters: positions 0-7, 9-12 and 14-17 are each reversed, positions
                // 19-22 and 24-35 have each adjacent pair swapped, and positions 8, 13, 18 and 23
                // are dropped. For "ABCDEFGH-IJKL-MNOP-QRST-UVWXYZabcdef" the result is
                // "HGFEDCBALKJIPONMRQTSVUXWZYbadcfe".
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(this._regKey1[7]);
                stringBuilder.Append(this._regKey1[6]);
                stringBuilder.Append(this._regKey1[5]);
                stringBuilder.Append(this._regKey1[4]);
                stringBuilder.Append(this._regKey1[3]);
                stringBuilder.Append(this._regKey1[2]);
                stringBuilder.Append(this._regKey1[1]);
                stringBuilder.Append(this._regKey1[0]);
                stringBuilder.Append(this._regKey1[12]);
                stringBuilder.Append(this._regKey1[11]);
                stringBuilder.Append(this._regKey1[10]);
                stringBuilder.Append(this._regKey1[9]);
                stringBuilder.Append(this._regKey1[17]);
                stringBuilder.Append(this._regKey1[16]);
                stringBuilder.Append(this._regKey1[15]);
                stringBuilder.Append(this._regKey1[14]);
                stringBuilder.Append(this._regKey1[20]);
                stringBuilder.Append(this._regKey1[19]);
                stringBuilder.Append(this._regKey1[22]);
                stringBuilder.Append(this._regKey1[21]);
                stringBuilder.Append(this._regKey1[25]);
                stringBuilder.Append(this._regKey1[24]);
                stringBuilder.Append(this._regKey1[27]);
                stringBuilder.Append(this._regKey1[26]);
                stringBuilder.Append(this._regKey1[29]);
                stringBuilder.Append(this._regKey1[28]);
                stringBuilder.Append(this._regKey1[31]);
                stringBuilder.Append(this._regKey1[30]);
                stringBuilder.Append(this._regKey1[33]);
                stringBuilder.Append(this._regKey1[32]);
                stringBuilder.Append(this._regKey1[35]);
                stringBuilder.Append(this._regKey1[34]);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// RegistryKey2 is evaluated here, so for 36-character first keys the printed second key is
        /// the derived one.
        /// </summary>
        public override string ToString()
        {
            return "VersionInfo " + this.Version + " [ " + this.RegistryKey1 + " ] [ " + this.RegistryKey2 + " ]";
        }
    }
}
