/*
 * Converts between CountryCode values, printable abbreviations and integer arh codes, using fixed
 * switch tables that share no state and need no call order. GetCountryCodeFromArh groups an
 * integer into buckets by dividing it by 100, so each run of one hundred arh values maps to one
 * CountryCode. GetArhCodeFromCountryCode goes the other way and returns the bucket number times
 * 100, the lowest arh value of that bucket. Bucket numbers up to 90, plus 99, name single
 * countries, and 100 through 107 name Germany variants. IsValid and GetAbbreviation look only at
 * the enum value, and the Invalid and Unknown sentinels fail IsValid and get the placeholder
 * abbreviation.
 */
namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Helper class for country indicator codes
    /// </summary>
    public static class CountryCodeUtils
    {
        #region Public methods

        /// <summary>
        /// Checks a country code and says if it's valid or not
        /// </summary>
        /// <param name="cc">Specified contry code</param>
        /// <returns>Returns whether the obtained country code is valid or not</returns>
        public static bool IsValid(CountryCode cc)
        {
            // Only the two sentinel members are rejected, so any other value of the enum passes,
            // even one that the lookup tables below do not list. An integer cast to CountryCode
            // that names no member also passes.
            return cc != CountryCode.Invalid && cc != CountryCode.Unknown;
        }

        /// <summary>
        /// Returns the three letter abbreviation for the CountryCode
        /// </summary>
        /// <param name="cc">Specified contry code</param>
        /// <returns>Abbreviation of the country</returns>
        public static string GetAbbreviation(CountryCode cc)
        {
            // The placeholder is returned for every value that has no case below, including
            // Invalid and Unknown, which are exactly the values IsValid rejects. Callers can
            // compare against it to detect an unmapped code.
            string tmpAbbrev = "???";

            // The switch has no default branch, so an unmatched value leaves the placeholder
            // untouched. A new enum member needs a case here, in GetCountryCodeFromArh and in
            // GetArhCodeFromCountryCode, or the three conversions fall out of step.
            switch (cc)
            {
                // Plain country entries yield three uppercase letters, for example Hungary gives
                // "HUN".
                case CountryCode.Hungary: tmpAbbrev = "HUN"; break;
                case CountryCode.Ukraine: tmpAbbrev = "UKR"; break;
                case CountryCode.Russia: tmpAbbrev = "RUS"; break;
                case CountryCode.Lithunia: tmpAbbrev = "LTU"; break;
                case CountryCode.CzechRepublic: tmpAbbrev = "CZE"; break;
                case CountryCode.Latvia: tmpAbbrev = "LVA"; break;
                case CountryCode.Austria: tmpAbbrev = "AUT"; break;
                case CountryCode.Germany: tmpAbbrev = "GER"; break;
                case CountryCode.Romania: tmpAbbrev = "ROU"; break;
                case CountryCode.Slovakia: tmpAbbrev = "SVK"; break;
                case CountryCode.Poland: tmpAbbrev = "POL"; break;
                case CountryCode.Netherlands: tmpAbbrev = "NLD"; break;
                case CountryCode.France: tmpAbbrev = "FRA"; break;
                case CountryCode.Taiwan: tmpAbbrev = "TWN"; break;
                case CountryCode.Brasilia: tmpAbbrev = "BRA"; break;
                case CountryCode.Korea: tmpAbbrev = "KOR"; break;
                case CountryCode.Italy: tmpAbbrev = "ITA"; break;
                case CountryCode.Chile: tmpAbbrev = "CHL"; break;
                case CountryCode.Slovenia: tmpAbbrev = "SVN"; break;
                case CountryCode.Malta: tmpAbbrev = "MLT"; break;
                case CountryCode.Spain: tmpAbbrev = "ESP"; break;
                case CountryCode.Singapore: tmpAbbrev = "SGP"; break;
                case CountryCode.BosniaHerzegovina: tmpAbbrev = "BIH"; break;
                case CountryCode.SanMarino: tmpAbbrev = "SMR"; break;
                case CountryCode.Switzerland: tmpAbbrev = "CHE"; break;
                case CountryCode.Sweden: tmpAbbrev = "SWE"; break;
                case CountryCode.Belgium: tmpAbbrev = "BEL"; break;
                case CountryCode.GreatBritain: tmpAbbrev = "GBR"; break;
                case CountryCode.Denmark: tmpAbbrev = "DNK"; break;
                case CountryCode.Andorra: tmpAbbrev = "AND"; break;
                case CountryCode.Croatia: tmpAbbrev = "HRV"; break;
                case CountryCode.Serbia: tmpAbbrev = "SRB"; break;
                case CountryCode.Greece: tmpAbbrev = "GRC"; break;
                case CountryCode.Luxembourg: tmpAbbrev = "LUX"; break;
                case CountryCode.Ireland: tmpAbbrev = "IRL"; break;
                case CountryCode.Portugal: tmpAbbrev = "PRT"; break;
                case CountryCode.Thailand: tmpAbbrev = "THA"; break;
                case CountryCode.Mexico: tmpAbbrev = "MEX"; break;
                case CountryCode.SouthAfrica: tmpAbbrev = "ZAF"; break;
                case CountryCode.Macedonia: tmpAbbrev = "MKD"; break;
                case CountryCode.Bulgaria: tmpAbbrev = "BGR"; break;
                case CountryCode.Albania: tmpAbbrev = "ALB"; break;
                case CountryCode.Iceland: tmpAbbrev = "ISL"; break;
                case CountryCode.NewZealand: tmpAbbrev = "NZL"; break;
                case CountryCode.Qatar: tmpAbbrev = "QAT"; break;
                case CountryCode.Belarus: tmpAbbrev = "BLR"; break;
                case CountryCode.Turkey: tmpAbbrev = "TUR"; break;
                case CountryCode.Georgia: tmpAbbrev = "GEO"; break;
                case CountryCode.Colombia: tmpAbbrev = "COL"; break;
                case CountryCode.SaudiArabia: tmpAbbrev = "SAU"; break;
                case CountryCode.Oman: tmpAbbrev = "OMN"; break;
                case CountryCode.Kuwait: tmpAbbrev = "KWT"; break;
                case CountryCode.Bahrain: tmpAbbrev = "BHR"; break;
                case CountryCode.Finland: tmpAbbrev = "FIN"; break;
                case CountryCode.Estonia: tmpAbbrev = "EST"; break;
                case CountryCode.Jordan: tmpAbbrev = "JOR"; break;
                case CountryCode.Iran: tmpAbbrev = "IRN"; break;
                // From here on the United Arab Emirates entries add an underscore and a region
                // name to "ARE", so the returned string can be longer than three characters, for
                // example "ARE_Dubai" has nine.
                case CountryCode.UnitedArabEmiratesCD: tmpAbbrev = "ARE_CD"; break;
                case CountryCode.UnitedArabEmiratesDubai: tmpAbbrev = "ARE_Dubai"; break;
                case CountryCode.UnitedArabEmiratesAbuDhabi: tmpAbbrev = "ARE_AbuDhabi"; break;
                case CountryCode.UnitedArabEmiratesAjman: tmpAbbrev = "ARE_Ajman"; break;
                case CountryCode.UnitedArabEmiratesFujairah: tmpAbbrev = "ARE_Fujairah"; break;
                case CountryCode.UnitedArabEmiratesSharjah: tmpAbbrev = "ARE_Sharjah"; break;
                case CountryCode.UnitedArabEmiratesUmmalQuwain: tmpAbbrev = "ARE_UmmalQuwain"; break;
                case CountryCode.UnitedArabEmiratesRasAlKhaimah: tmpAbbrev = "ARE_RasAlKhaimah"; break;
                case CountryCode.UnitedArabEmiratesUnknown: tmpAbbrev = "ARE_Unknown"; break;
                case CountryCode.Norway: tmpAbbrev = "NOR"; break;
                case CountryCode.Lebanon: tmpAbbrev = "LBN"; break;
                case CountryCode.Argentina: tmpAbbrev = "ARG"; break;
                case CountryCode.Monaco: tmpAbbrev = "MCO"; break;
                case CountryCode.Liechtenstein:tmpAbbrev ="LIE";break;
                case CountryCode.Kazakhstan:tmpAbbrev ="KAZ";break;
                case CountryCode.Morocco:tmpAbbrev ="MAR";break;
                case CountryCode.China:tmpAbbrev = "CHN";break;
                case CountryCode.RepublicOfKorea: tmpAbbrev = "KOR"; break;
                // Entries ending in Old take their base abbreviation plus "_Old", for example
                // AustriaOld gives "AUT_Old" and GermanyOld gives "GER_Old".
                case CountryCode.AustriaOld: tmpAbbrev = "AUT_Old"; break;
                case CountryCode.GermanyOld: tmpAbbrev = "GER_Old"; break;
                case CountryCode.Moldova: tmpAbbrev = "MDA"; break;
                // The Germany variant entries use "GER_" plus an uppercase variant name, and their
                // Old forms add "_Old" after that, for example GermanyTempOld gives
                // "GER_TEMP_Old".
                case CountryCode.GermanyTemp: tmpAbbrev = "GER_TEMP"; break;
                case CountryCode.GermanyTest: tmpAbbrev = "GER_TEST"; break;
                case CountryCode.GermanyOldtimer: tmpAbbrev = "GER_OLDTIMER"; break;
                case CountryCode.GermanySeason: tmpAbbrev = "GER_SEASON"; break;
                case CountryCode.GermanyTempOld: tmpAbbrev = "GER_TEMP_Old"; break;
                case CountryCode.GermanyTestOld: tmpAbbrev = "GER_TEST_Old"; break;
                case CountryCode.GermanyOldtimerOld: tmpAbbrev = "GER_OLDTIMER_Old"; break;
                case CountryCode.GermanySeasonOld: tmpAbbrev = "GER_SEASON_Old"; break;
            };

            // The result is never null, because the local starts as the placeholder and each case
            // assigns a literal.
            return tmpAbbrev;
        }
        /// <summary>
        /// Returns country code for a specified arh code 
        /// </summary>
        /// <param name="arhCode">Specified arh code</param>
        /// <returns>Returns a country code</returns>
        public static CountryCode GetCountryCodeFromArh(int arhCode)
        {
            // Invalid is the result for any bucket number that has no case below, for example gaps
            // such as 35, 48 or 69, numbers above 107, and negative buckets.
            CountryCode tmpCode = CountryCode.Invalid;

            // 0.....99 => CountryCode
            // 100...999 => GermanyCode

            int tmpArh = arhCode / 100;
            // C# integer division truncates toward zero, which gives these traces: arhCode 150
            // gives 1 (Hungary), 1099 gives 10 (Slovakia), 10250 gives 102 (GermanyOldtimer), and
            // 10800 gives 108, which has no case, so the result is Invalid. A negative input from
            // -1 to -99 also truncates to 0 and yields Unknown, while -150 gives -1 and yields
            // Invalid.
            switch (tmpArh)
            {
                // Bucket 0 covers arh values 0 through 99. It yields Unknown, not Invalid, so
                // IsValid still rejects it but the value counts as a recognised code.
                case 0: tmpCode = CountryCode.Unknown; break;
                case 1: tmpCode = CountryCode.Hungary; break;
                case 2: tmpCode = CountryCode.Ukraine; break;
                case 3: tmpCode = CountryCode.Russia; break;
                case 4: tmpCode = CountryCode.Lithunia; break;
                case 5: tmpCode = CountryCode.CzechRepublic; break;
                case 6: tmpCode = CountryCode.Latvia; break;
                case 7: tmpCode = CountryCode.Austria; break;
                // Bucket 8 covers arh values 800 through 899. GetArhCodeFromCountryCode maps
                // Germany back to 8 and returns 800.
                case 8: tmpCode = CountryCode.Germany; break;
                case 9: tmpCode = CountryCode.Romania; break;
                case 10: tmpCode = CountryCode.Slovakia; break;
                case 11: tmpCode = CountryCode.Poland; break;
                case 12: tmpCode = CountryCode.Netherlands; break;
                case 13: tmpCode = CountryCode.France; break;
                case 14: tmpCode = CountryCode.Taiwan; break;
                case 15: tmpCode = CountryCode.Brasilia; break;
                case 16: tmpCode = CountryCode.Korea; break;
                case 17: tmpCode = CountryCode.Italy; break;
                case 18: tmpCode = CountryCode.Chile; break;
                case 19: tmpCode = CountryCode.Slovenia; break;
                case 20: tmpCode = CountryCode.Malta; break;
                case 21: tmpCode = CountryCode.Spain; break;
                case 22: tmpCode = CountryCode.Singapore; break;
                case 23: tmpCode = CountryCode.BosniaHerzegovina; break;
                case 24: tmpCode = CountryCode.SanMarino; break;
                case 25: tmpCode = CountryCode.Switzerland; break;
                case 26: tmpCode = CountryCode.Sweden; break;
                case 27: tmpCode = CountryCode.Belgium; break;
                case 28: tmpCode = CountryCode.GreatBritain; break;
                case 29: tmpCode = CountryCode.Denmark; break;
                case 30: tmpCode = CountryCode.Andorra; break;
                case 31: tmpCode = CountryCode.Croatia; break;
                case 32: tmpCode = CountryCode.Serbia; break;
                case 33: tmpCode = CountryCode.Greece; break;
                case 34: tmpCode = CountryCode.Luxembourg; break;
                // Bucket 35 has no case, so arh values 3500 through 3599 fall through to Invalid.
                // Bucket 48, just before Turkey, behaves the same way.
                case 36: tmpCode = CountryCode.Ireland; break;
                case 37: tmpCode = CountryCode.Portugal; break;
                case 38: tmpCode = CountryCode.Thailand; break;
                case 39: tmpCode = CountryCode.Mexico; break;
                case 40: tmpCode = CountryCode.SouthAfrica; break;
                case 41: tmpCode = CountryCode.Macedonia; break;
                case 42: tmpCode = CountryCode.Bulgaria; break;
                case 43: tmpCode = CountryCode.Albania; break;
                case 44: tmpCode = CountryCode.Iceland; break;
                case 45: tmpCode = CountryCode.NewZealand; break;
                case 46: tmpCode = CountryCode.Qatar; break;
                case 47: tmpCode = CountryCode.Belarus; break;
                case 49: tmpCode = CountryCode.Turkey; break;
                case 50: tmpCode = CountryCode.Georgia; break;
                case 51: tmpCode = CountryCode.Colombia; break;
                case 52: tmpCode = CountryCode.SaudiArabia; break;
                case 53: tmpCode = CountryCode.Oman; break;
                case 54: tmpCode = CountryCode.Kuwait; break;
                case 55: tmpCode = CountryCode.Bahrain; break;
                case 56: tmpCode = CountryCode.Finland; break;
                case 57: tmpCode = CountryCode.Estonia; break;
                case 58: tmpCode = CountryCode.Jordan; break;
                case 59: tmpCode = CountryCode.Iran; break;
                // Buckets 60 through 68 each select one United Arab Emirates sub-code, so for
                // example arh 6150 gives UnitedArabEmiratesDubai.
                case 60: tmpCode = CountryCode.UnitedArabEmiratesCD; break;
                case 61: tmpCode = CountryCode.UnitedArabEmiratesDubai; break;
                case 62: tmpCode = CountryCode.UnitedArabEmiratesAbuDhabi; break;
                case 63: tmpCode = CountryCode.UnitedArabEmiratesAjman; break;
                case 64: tmpCode = CountryCode.UnitedArabEmiratesFujairah; break;
                case 65: tmpCode = CountryCode.UnitedArabEmiratesSharjah; break;
                case 66: tmpCode = CountryCode.UnitedArabEmiratesUmmalQuwain; break;
                case 67: tmpCode = CountryCode.UnitedArabEmiratesRasAlKhaimah; break;
                case 68: tmpCode = CountryCode.UnitedArabEmiratesUnknown; break;
                case 70: tmpCode = CountryCode.Norway; break;
                case 71: tmpCode = CountryCode.Lebanon; break;
                case 72: tmpCode = CountryCode.Argentina; break;
                case 73: tmpCode = CountryCode.Monaco; break;
                case 74: tmpCode = CountryCode.Liechtenstein; break;
                case 75: tmpCode = CountryCode.Kazakhstan; break;
                case 76: tmpCode = CountryCode.Morocco; break;
                // Between Morocco at 76 and Moldova at 90 only buckets 80, 82, 87, 88 and 89 are
                // mapped. Buckets 77 to 79, 81, 83 to 86 and 91 to 98 all give Invalid.
                case 80: tmpCode = CountryCode.China; break;
                case 82: tmpCode = CountryCode.RepublicOfKorea; break;
                case 87: tmpCode = CountryCode.AustriaOld; break;
                case 88: tmpCode = CountryCode.GermanyOld; break;
                case 89: tmpCode = CountryCode.France; break;
                case 90: tmpCode = CountryCode.Moldova; break;
                // Bucket 99, that is arh 9900 through 9999, yields Unknown as bucket 0 does.
                // GetArhCodeFromCountryCode always maps Unknown back to 0, never to 9900.
                case 99: tmpCode = CountryCode.Unknown; break;
            
                // Buckets 100 through 107 correspond to arh values 10000 through 10799 and hold
                // the Germany variant codes, which is the "GermanyCode" range the note above
                // refers to when it speaks of bucket numbers.
                case 100: tmpCode = CountryCode.GermanyTemp; break;
                case 101: tmpCode = CountryCode.GermanyTest; break;
                case 102: tmpCode = CountryCode.GermanyOldtimer; break;
                case 103: tmpCode = CountryCode.GermanySeason; break;
                case 104: tmpCode = CountryCode.GermanyTempOld; break;
                case 105: tmpCode = CountryCode.GermanyTestOld; break;
                case 106: tmpCode = CountryCode.GermanyOldtimerOld; break;
                case 107: tmpCode = CountryCode.GermanySeasonOld; break;
            }

            // The method never throws. Each int input maps to some enum value, with Invalid as the
            // catch-all.
            return tmpCode;
        }

        /// <summary>
        /// Returns ARH Code
        /// </summary>
        /// <param name="Code">CountryCode the arh code of which is wanted</param>
        /// <returns>Returns the arh code of the country</returns>
        public static int GetArhCodeFromCountryCode(CountryCode Code)
        {
            // Zero is the fallback for any value without a case, including Invalid. It comes out
            // as 0 after the final multiply, and GetCountryCodeFromArh reads 0 as Unknown, so an
            // Invalid code turns into Unknown after converting to an arh code and back.
            int tmpArhCode = 0;

            // The cases give bucket numbers, not final arh values. The same numbers appear in
            // GetCountryCodeFromArh, and the scaling to an arh value happens only at the return.
            switch (Code)
            {
                // This case matches the fallback value and is listed so that Unknown appears in
                // the table.
                case CountryCode.Unknown: tmpArhCode = 0; break;
                case CountryCode.Hungary: tmpArhCode = 1; break;
                case CountryCode.Ukraine: tmpArhCode = 2; break;
                case CountryCode.Russia: tmpArhCode = 3; break;
                case CountryCode.Lithunia: tmpArhCode = 4; break;
                case CountryCode.CzechRepublic: tmpArhCode = 5; break;
                case CountryCode.Latvia: tmpArhCode = 6; break;
                case CountryCode.Austria: tmpArhCode = 7; break;
                // Germany gives bucket 8, which becomes arh 800, and GetCountryCodeFromArh(800)
                // returns Germany again because 800 / 100 = 8.
                case CountryCode.Germany: tmpArhCode = 8; break;
                case CountryCode.Romania: tmpArhCode = 9; break;
                case CountryCode.Slovakia: tmpArhCode = 10; break;
                case CountryCode.Poland: tmpArhCode = 11; break;
                case CountryCode.Netherlands: tmpArhCode = 12; break;
                case CountryCode.France: tmpArhCode = 13; break;
                case CountryCode.Taiwan: tmpArhCode = 14; break;
                case CountryCode.Brasilia: tmpArhCode = 15; break;
                case CountryCode.Korea: tmpArhCode = 16; break;
                case CountryCode.Italy: tmpArhCode = 17; break;
                case CountryCode.Chile: tmpArhCode = 18; break;
                case CountryCode.Slovenia: tmpArhCode = 19; break;
                case CountryCode.Malta: tmpArhCode = 20; break;
                case CountryCode.Spain: tmpArhCode = 21; break;
                case CountryCode.Singapore: tmpArhCode = 22; break;
                case CountryCode.BosniaHerzegovina: tmpArhCode = 23; break;
                case CountryCode.SanMarino: tmpArhCode = 24; break;
                case CountryCode.Switzerland: tmpArhCode = 25; break;
                case CountryCode.Sweden: tmpArhCode = 26; break;
                case CountryCode.Belgium: tmpArhCode = 27; break;
                case CountryCode.GreatBritain: tmpArhCode = 28; break;
                case CountryCode.Denmark: tmpArhCode = 29; break;
                case CountryCode.Andorra: tmpArhCode = 30; break;
                case CountryCode.Croatia: tmpArhCode = 31; break;
                case CountryCode.Serbia: tmpArhCode = 32; break;
                case CountryCode.Greece: tmpArhCode = 33; break;
                case CountryCode.Luxembourg: tmpArhCode = 34; break;
                case CountryCode.Ireland: tmpArhCode = 36; break;
                case CountryCode.Portugal: tmpArhCode = 37; break;
                case CountryCode.Thailand: tmpArhCode = 38; break;
                case CountryCode.Mexico: tmpArhCode = 39; break;
                case CountryCode.SouthAfrica: tmpArhCode = 40; break;
                case CountryCode.Macedonia: tmpArhCode = 41; break;
                case CountryCode.Bulgaria: tmpArhCode = 42; break;
                case CountryCode.Albania: tmpArhCode = 43; break;
                case CountryCode.Iceland: tmpArhCode = 44; break;
                case CountryCode.NewZealand: tmpArhCode = 45; break;
                case CountryCode.Qatar: tmpArhCode = 46; break;
                case CountryCode.Belarus: tmpArhCode = 47; break;
                case CountryCode.Turkey: tmpArhCode = 49; break;
                case CountryCode.Georgia: tmpArhCode = 50; break;
                case CountryCode.Colombia: tmpArhCode = 51; break;
                case CountryCode.SaudiArabia: tmpArhCode = 52; break;
                case CountryCode.Oman: tmpArhCode = 53; break;
                case CountryCode.Kuwait: tmpArhCode = 54; break;
                case CountryCode.Bahrain: tmpArhCode = 55; break;
                case CountryCode.Finland: tmpArhCode = 56; break;
                case CountryCode.Estonia: tmpArhCode = 57; break;
                case CountryCode.Jordan: tmpArhCode = 58; break;
                case CountryCode.Iran: tmpArhCode = 59; break;
                case CountryCode.UnitedArabEmiratesCD: tmpArhCode = 60; break;
                case CountryCode.UnitedArabEmiratesDubai: tmpArhCode = 61; break;
                case CountryCode.UnitedArabEmiratesAbuDhabi: tmpArhCode = 62; break;
                case CountryCode.UnitedArabEmiratesAjman: tmpArhCode = 63; break;
                case CountryCode.UnitedArabEmiratesFujairah: tmpArhCode = 64; break;
                case CountryCode.UnitedArabEmiratesSharjah: tmpArhCode = 65; break;
                case CountryCode.UnitedArabEmiratesUmmalQuwain: tmpArhCode = 66; break;
                case CountryCode.UnitedArabEmiratesRasAlKhaimah: tmpArhCode = 67; break;
                case CountryCode.UnitedArabEmiratesUnknown: tmpArhCode = 68; break;
                case CountryCode.Norway: tmpArhCode = 70; break;
                case CountryCode.Lebanon: tmpArhCode = 71; break;
                case CountryCode.Argentina: tmpArhCode = 72; break;
                case CountryCode.Monaco: tmpArhCode = 73; break;
                case CountryCode.Liechtenstein: tmpArhCode = 74; break;
                case CountryCode.Kazakhstan: tmpArhCode = 75; break;
                case CountryCode.Morocco: tmpArhCode = 76; break;
                case CountryCode.China: tmpArhCode = 80; break;
                case CountryCode.RepublicOfKorea: tmpArhCode = 82; break;
                case CountryCode.AustriaOld: tmpArhCode = 87; break;
                case CountryCode.GermanyOld: tmpArhCode = 88; break;
                case CountryCode.Moldova: tmpArhCode = 90; break;
                
                // The Germany variants use buckets 100 through 107. After scaling, GermanyTemp
                // returns 10000 and GermanySeasonOld returns 10700, which is well within int
                // range.
                case CountryCode.GermanyTemp: tmpArhCode = 100; break;
                case CountryCode.GermanyTest: tmpArhCode = 101; break;
                case CountryCode.GermanyOldtimer: tmpArhCode = 102; break;
                case CountryCode.GermanySeason: tmpArhCode = 103; break;
                case CountryCode.GermanyTempOld: tmpArhCode = 104; break;
                case CountryCode.GermanyTestOld: tmpArhCode = 105; break;
                case CountryCode.GermanyOldtimerOld: tmpArhCode = 106; break;
                case CountryCode.GermanySeasonOld: tmpArhCode = 107; break;
            };

            // The multiply turns the bucket number into the lowest arh value of its hundred-wide
            // range. For example Hungary gives 1 * 100 = 100, and dividing 100 by 100 in
            // GetCountryCodeFromArh gives 1, which is Hungary again. Any value from 100 to 199
            // would also map to Hungary, but this method always returns the bucket start.
            return tmpArhCode * 100;
        }

        #endregion // Public methods
    }
}
