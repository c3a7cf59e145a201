using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace SolneDor.IVS.Globals
{
	public static class LocalizationUtils
	{
		#region Private Static Fields

		private static List<CultureInfo> _allCultures;
		private static Dictionary<CultureInfo, CultureInfo> _neutralToSpecific;

		#endregion Private Static Fields

		/// <summary>
		/// Language lists used by AllCultures and IsValidCulture; the second maps each neutral
		/// culture to the specific one a user picks.
		/// </summary>
		static LocalizationUtils()
		{
			_allCultures = new List<CultureInfo>();
			_allCultures.Add(new CultureInfo("en"));
			_allCultures.Add(new CultureInfo("de"));
			_allCultures.Add(new CultureInfo("it"));
			_allCultures.Add(new CultureInfo("fr"));
			_allCultures.Add(new CultureInfo("es"));
			_allCultures.Add(new CultureInfo("ru"));
			_allCultures.Add(new CultureInfo("tr"));
			_allCultures.Add(new CultureInfo("sv"));
			_allCultures.Add(new CultureInfo("hu"));
			_allCultures.Add(new CultureInfo("pl"));
			_allCultures.Add(new CultureInfo("pt"));
			_allCultures.Add(new CultureInfo("zh-chs"));
			_allCultures.Add(new CultureInfo("nl"));
			_allCultures.Add(new CultureInfo("cs"));
			_allCultures.Add(new CultureInfo("da"));
			_allCultures.Add(new CultureInfo("no"));
			_allCultures.Add(new CultureInfo("fi"));
			_allCultures.Add(new CultureInfo("ro-RO"));
			_allCultures.Add(new CultureInfo("sk-SK"));
			_allCultures.Add(new CultureInfo("hr-HR"));
			// Serbian (Cyrillic) by the name Mono also knows (its old LCID 3098, sr-Cyrl-CS, is
			// missing there); the same culture closes the neutral mapping.
			_allCultures.Add(new CultureInfo("sr-Cyrl-RS"));
			_neutralToSpecific = new Dictionary<CultureInfo, CultureInfo>();
			_neutralToSpecific.Add(new CultureInfo("en"), new CultureInfo("en-us"));
			_neutralToSpecific.Add(new CultureInfo("de"), new CultureInfo("de-de"));
			_neutralToSpecific.Add(new CultureInfo("it"), new CultureInfo("it-it"));
			_neutralToSpecific.Add(new CultureInfo("fr"), new CultureInfo("fr-fr"));
			_neutralToSpecific.Add(new CultureInfo("es"), new CultureInfo("es-es"));
			_neutralToSpecific.Add(new CultureInfo("ru"), new CultureInfo("ru-ru"));
			_neutralToSpecific.Add(new CultureInfo("tr"), new CultureInfo("tr-tr"));
			_neutralToSpecific.Add(new CultureInfo("sv"), new CultureInfo("sv-se"));
			_neutralToSpecific.Add(new CultureInfo("hu"), new CultureInfo("hu-hu"));
			_neutralToSpecific.Add(new CultureInfo("pl"), new CultureInfo("pl-pl"));
			_neutralToSpecific.Add(new CultureInfo("pt"), new CultureInfo("pt-pt"));
			_neutralToSpecific.Add(new CultureInfo("zh-chs"), new CultureInfo("zh-cn"));
			_neutralToSpecific.Add(new CultureInfo("nl"), new CultureInfo("nl-nl"));
			_neutralToSpecific.Add(new CultureInfo("cs"), new CultureInfo("cs-cz"));
			_neutralToSpecific.Add(new CultureInfo("da"), new CultureInfo("da-dk"));
			// Neutral "no" maps to the specific Bokmål culture nb-no.
			_neutralToSpecific.Add(new CultureInfo("no"), new CultureInfo("nb-no"));
			_neutralToSpecific.Add(new CultureInfo("fi"), new CultureInfo("fi-fi"));
			_neutralToSpecific.Add(new CultureInfo("ro"), new CultureInfo("ro-RO"));
			_neutralToSpecific.Add(new CultureInfo("sk"), new CultureInfo("sk-SK"));
			_neutralToSpecific.Add(new CultureInfo("hr"), new CultureInfo("hr-HR"));
			_neutralToSpecific.Add(new CultureInfo("sr"), new CultureInfo("sr-Cyrl-RS"));
		}

		/// <summary>
		/// Determines whether the given cultures are equal.
		/// </summary>
		/// <param name="ciA">Culture.</param>
		/// <param name="ciB">Culture.</param>
		///<returns>True if both CultureInfos are equal.</returns>
		public static bool CulturesEqual(CultureInfo ciA, CultureInfo ciB)
		{
			// Two nulls count as equal, one null as different; otherwise LCIDs are compared.
			if (ciA == null && ciB == null)
				return true;
			if (ciA == null && ciB != null)
				return false;
			if (ciA != null && ciB == null)
				return false;
			return ciA.LCID == ciB.LCID;
		}

		/// <summary>
		/// Gets the default solnedor language.
		/// </summary>
		/// <value>The write language.</value>
		public static string DEFAULT_LANGUAGE { get { return Constants.GetString("Culture_" + "DEFAULT"); } }

		/// <summary>
		/// Gets the neutral culture.
		/// </summary>
		/// <param name="ci">Culture to get neutral culture of.</param>
		/// <returns></returns>
		public static CultureInfo GetNeutralCulture(CultureInfo ci)
		{
			CultureInfo neutralCulture = ci;
			// Walks parents until a neutral culture is found; a null input or no neutral ancestor
			// gives the invariant culture.
			while (neutralCulture != null && !neutralCulture.IsNeutralCulture
				   && !CulturesEqual(neutralCulture, CultureInfo.InvariantCulture))
			{
				neutralCulture = neutralCulture.Parent;
			}
			if (neutralCulture == null)
				neutralCulture = CultureInfo.InvariantCulture;

			return neutralCulture;
		}

		/// <summary>
		/// Enumerates all ISolneDorCultureInfos.
		/// </summary>
		public static IEnumerable<ISolneDorCultureInfo> AllCultures
		{
			// New wrapper objects are made each time the sequence is enumerated.
			get
			{
				foreach (CultureInfo ci in _allCultures)
				{
					yield return new SolneDorCultureInfo(ci);
				}
			}
		}

		/// <summary>
		/// Determines whether the given cultures neutral parts (e.g. "de-de" is de) are equal.
		/// </summary>
		/// <param name="ciA">The CI a.</param>
		/// <param name="ciB">The CI b.</param>
		/// <returns>
		/// 	<c>true</c> if the specified CI a is [culture]; otherwise, <c>false</c>.
		/// </returns>
		public static bool EqualNeutralCultures(CultureInfo ciA, CultureInfo ciB)
		{
			CultureInfo neutralA = GetNeutralCulture(ciA);
			CultureInfo neutralB = GetNeutralCulture(ciB);

			bool result = neutralA.LCID == neutralB.LCID;

			return result;
		}

		/// <summary>
		/// Determines whether the current thread's culture is valid.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the current culture is valid; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsValidCulture()
		{
			return IsValidCulture(Thread.CurrentThread.CurrentCulture);
		}
		
		/// <summary>
		/// Determines whether [is valid culture] [the specified CI].
		/// </summary>
		/// <param name="ci">The CI.</param>
		/// <returns>
		/// <c>true</c> if [is valid culture] [the specified CI]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsValidCulture(CultureInfo ci)
		{		
			// Valid when the culture or any parent up to, but not including, invariant has a
			// listed LCID; e.g. "de-AT" passes through "de".
			List<int> knownLCIDs = _allCultures.ConvertAll<int>(delegate(CultureInfo cultureInfo)
			{
				return cultureInfo.LCID;
			});

			for (CultureInfo currentCulture = ci;
				 currentCulture != null && !CulturesEqual(currentCulture, CultureInfo.InvariantCulture);
				 currentCulture = currentCulture.Parent)
			{
				if (knownLCIDs.Contains(currentCulture.LCID))
				{
					return true;
				}
			}

			return false;          
		}

		#region Nested type: SolneDorCultureInfo

		class SolneDorCultureInfo : ISolneDorCultureInfo
		{
			public override string ToString()
			{
				string currentAbbreviation = this.Culture.TwoLetterISOLanguageName.ToUpperInvariant();
				string key = "Culture_" + currentAbbreviation;
				string currentLanguage = Constants.GetString(key);
				// Falls back to the culture name when no text is defined for the two-letter code.
				if (string.IsNullOrEmpty(currentLanguage))
				{
					currentLanguage = this.Culture.ToString();
				}
				return currentLanguage;
			}

            /// <summary>
            /// Gets the culture.
            /// </summary>
            /// <value>The culture.</value>
            public CultureInfo Culture { get; private set; }

            /// <summary>
            /// Gets the neutral culture.
            /// </summary>
            /// <value>The neutral culture.</value>
			public CultureInfo NeutralCulture { get; private set; }

			internal SolneDorCultureInfo(CultureInfo ci)
			{
				// A neutral culture is swapped for its mapped specific culture, or the invariant
				// culture if unmapped; a specific one keeps itself and derives its neutral.
				if (ci.IsNeutralCulture)
				{
					this.NeutralCulture = new CultureInfo(ci.LCID);
					this.Culture = CultureInfo.InvariantCulture;
					CultureInfo specificCulture;
					if (_neutralToSpecific.TryGetValue(this.NeutralCulture, out specificCulture))
						this.Culture = specificCulture;
					else
						this.Culture = CultureInfo.InvariantCulture;
				}
				else
				{
					this.Culture = ci;
					this.NeutralCulture = GetNeutralCulture(this.Culture);
				}
			}

			/// <summary>
            /// Gets the neutral abbreviation.
			/// </summary>
			/// <value>The abbreviation.</value>
			public string Abbreviation
			{
				get { return NeutralCulture.Name; }
			}

			#region ISolneDorCultureInfo Members

			public bool IsAvailable { get { return LocalizationUtils.IsValidCulture(Culture); } }
			public bool IsCurrent
			{
				get
				{
					// No configured culture means no entry is current.
					if (Configuration.Conf.Culture == null)
					{
						return false;
					}
					// Only the language part is compared, so regional variants of one language all
					// count as current.
					return string.Equals(Configuration.Conf.Culture.TwoLetterISOLanguageName, Culture.TwoLetterISOLanguageName,
																							  StringComparison.OrdinalIgnoreCase);
				}
			}

			#endregion
		}

		#endregion
	}
}
