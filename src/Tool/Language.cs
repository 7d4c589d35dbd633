/*
 * Maps between the installer's SupportedLanguages values and four outside forms: single letters,
 * numeric MSI language code strings, system culture names and lower-case three-letter names. It
 * also holds a process-wide OS language, taken from the UI culture when the type is first
 * initialised. Every converter is an if/else chain that falls back to English. The To... methods
 * return the English form for ENG or for any unlisted value, and the From... methods return ENG
 * for any input they do not recognise. For every member, the code, culture-name and three-letter
 * conversions round-trip, so From(To(x)) gives x back.
 */
using System;
using System.Threading;

namespace InstallationAssistant.Tool
{
    /// <summary>
    /// Has only static members and nested types, and nothing here uses an instance of it.
    /// </summary>
    internal class Language
    {
        /// <summary>
        /// Computed once, during type initialisation, from the UI culture of the thread that
        /// triggers it. A UI culture of "de-AT" gives GER and "pt-PT" gives BRA. Later changes to
        /// the thread's culture do not update this field.
        /// </summary>
        private static SupportedLanguages _OSLanguage = Convert.FromSystemCultureString(Thread.CurrentThread.CurrentUICulture.Name);
        /// <summary>
        /// Static and shared by all callers in the process. Assigning it replaces the detected
        /// value for every later reader, with no locking.
        /// </summary>
        public static SupportedLanguages OSLanguage { get { return _OSLanguage; } set { _OSLanguage = value; } }
        /// <summary>
        /// Inside Language, this nested class hides System.Convert, so any System.Convert call
        /// added to Language must be written out in full.
        /// </summary>
        public static class Convert
        {
            /// <summary>
            /// Converts a SupportedLanguage string to a letter defining the language (used to determine the language of MSI translation). E is returned for English and any unknown language.
            /// </summary>
            /// <param name="language">The language to convert.</param>
            /// <returns>Returns a letter.</returns>
            public static string ToLanguageLetterString(Language.SupportedLanguages language)
            {
                // Every listed member gets a different letter. ENG has no branch of its own, so it
                // reaches the final else and yields "E", as does any integer cast to the enum that
                // names no member.
                if (language == Language.SupportedLanguages.ARA)
                    return "U";
                else if (language == Language.SupportedLanguages.BRA)
                    return "B";
                else if (language == Language.SupportedLanguages.CZH)
                    return "C";
                else if (language == Language.SupportedLanguages.CHS)
                    return "M";
                else if (language == Language.SupportedLanguages.CHT)
                    return "T";
                else if (language == Language.SupportedLanguages.DAN)
                    return "A";
                else if (language == Language.SupportedLanguages.DUT)
                    return "D";
                else if (language == Language.SupportedLanguages.FIN)
                    return "Z";
                else if (language == Language.SupportedLanguages.FRE)
                    return "F";
                else if (language == Language.SupportedLanguages.GER)
                    return "G";
                else if (language == Language.SupportedLanguages.HUN)
                    return "H";
                else if (language == Language.SupportedLanguages.ITA)
                    return "I";
                else if (language == Language.SupportedLanguages.JPN)
                    return "J";
                else if (language == Language.SupportedLanguages.KOR)
                    return "K";
                else if (language == Language.SupportedLanguages.NOR)
                    return "N";
                else if (language == Language.SupportedLanguages.POL)
                    return "P";
                else if (language == Language.SupportedLanguages.RUS)
                    return "R";
                else if (language == Language.SupportedLanguages.SPA)
                    return "S";
                else if (language == Language.SupportedLanguages.SWE)
                    return "W";
                else if (language == Language.SupportedLanguages.TUR)
                    return "Y";
                else
                    return "E";
            }

            /// <summary>
            /// Converts a SupportedLanguage string to an MSI ENU language string.
            /// </summary>
            /// <param name="language">The language to convert.</param>
            /// <returns>Returns a string.</returns>
            public static string ToMsiLanguageCodeString(Language.SupportedLanguages language)
            {
                // Pairs each member with exactly the code that FromMsiLanguageCode tests for, so
                // the two methods are inverses. ENG and unlisted values both yield "1033", which
                // FromMsiLanguageCode has no branch for and so turns back into ENG through its
                // fallback.
                if (language == Language.SupportedLanguages.ARA)
                    return "1025";
                else if (language == Language.SupportedLanguages.BRA)
                    return "1046";
                else if (language == Language.SupportedLanguages.CZH)
                    return "1029";
                else if (language == Language.SupportedLanguages.CHS)
                    return "2052";
                else if (language == Language.SupportedLanguages.CHT)
                    return "1028";
                else if (language == Language.SupportedLanguages.DAN)
                    return "1030";
                else if (language == Language.SupportedLanguages.DUT)
                    return "1043";
                else if (language == Language.SupportedLanguages.FIN)
                    return "1035";
                else if (language == Language.SupportedLanguages.FRE)
                    return "1036";
                else if (language == Language.SupportedLanguages.GER)
                    return "1031";
                else if (language == Language.SupportedLanguages.HUN)
                    return "1038";
                else if (language == Language.SupportedLanguages.ITA)
                    return "1040";
                else if (language == Language.SupportedLanguages.JPN)
                    return "1041";
                else if (language == Language.SupportedLanguages.KOR)
                    return "1042";
                else if (language == Language.SupportedLanguages.NOR)
                    return "1044";
                else if (language == Language.SupportedLanguages.POL)
                    return "1045";
                else if (language == Language.SupportedLanguages.RUS)
                    return "1049";
                else if (language == Language.SupportedLanguages.SPA)
                    return "1034";
                else if (language == Language.SupportedLanguages.SWE)
                    return "1053";
                else if (language == Language.SupportedLanguages.TUR)
                    return "1055";
                else
                    return "1033";
            }

            /// <summary>
            /// Converts an MSI ENU language code string to a SupportedLanguage.
            /// </summary>
            /// <param name="language">The language code to convert.</param>
            /// <returns>Returns a SupportedLanguage.</returns>
            public static SupportedLanguages FromMsiLanguageCode(string language)
            {
                // Uses exact string equality, so " 1031" or "01031" match nothing and return ENG.
                // A null argument also returns ENG rather than throwing, because string == treats
                // null as unequal.
                if (language == "1025")
                    return Language.SupportedLanguages.ARA;
                else if (language == "1046")
                    return Language.SupportedLanguages.BRA;
                else if (language == "1029")
                    return Language.SupportedLanguages.CZH;
                else if (language == "2052")
                    return Language.SupportedLanguages.CHS;
                else if (language == "1028")
                    return Language.SupportedLanguages.CHT;
                else if (language == "1030")
                    return Language.SupportedLanguages.DAN;
                else if (language == "1043")
                    return Language.SupportedLanguages.DUT;
                else if (language == "1035")
                    return Language.SupportedLanguages.FIN;
                else if (language == "1036")
                    return Language.SupportedLanguages.FRE;
                else if (language == "1031")
                    return Language.SupportedLanguages.GER;
                else if (language == "1038")
                    return Language.SupportedLanguages.HUN;
                else if (language == "1040")
                    return Language.SupportedLanguages.ITA;
                else if (language == "1041")
                    return Language.SupportedLanguages.JPN;
                else if (language == "1042")
                    return Language.SupportedLanguages.KOR;
                else if (language == "1044")
                    return Language.SupportedLanguages.NOR;
                else if (language == "1045")
                    return Language.SupportedLanguages.POL;
                else if (language == "1049")
                    return Language.SupportedLanguages.RUS;
                else if (language == "1034")
                    return Language.SupportedLanguages.SPA;
                else if (language == "1053")
                    return Language.SupportedLanguages.SWE;
                else if (language == "1055")
                    return Language.SupportedLanguages.TUR;
                else
                    return Language.SupportedLanguages.ENG;
            }

            /// <summary>
            /// Converts a SupportedLanguage string to a common system culture language code.
            /// </summary>
            /// <param name="language">The language to convert.</param>
            /// <returns>Returns a common system culture language code.</returns>
            public static string ToSystemCultureString(SupportedLanguages language)
            {
                // Returns lower-case names that FromSystemCultureString maps back to the same
                // member. NOR gives "nn-no", which matches the "nn-" prefix there, and CHS and CHT
                // give "zh-chs" and "zh-cht", which the Chinese branch separates. ARA is the only
                // member given a bare language name with no region part.
                if (language == SupportedLanguages.ARA)
                    return "ar";
                else if (language == SupportedLanguages.BRA)
                    return "pt-br";
                else if (language == SupportedLanguages.CZH)
                    return "cs-cz";
                else if (language == SupportedLanguages.CHS)
                    return "zh-chs";
                else if (language == SupportedLanguages.CHT)
                    return "zh-cht";
                else if (language == SupportedLanguages.DAN)
                    return "da-dk";
                else if (language == SupportedLanguages.DUT)
                    return "nl-nl";
                else if (language == SupportedLanguages.FIN)
                    return "fi-fi";
                else if (language == SupportedLanguages.FRE)
                    return "fr-fr";
                else if (language == SupportedLanguages.GER)
                    return "de-de";
                else if (language == SupportedLanguages.HUN)
                    return "hu-hu";
                else if (language == SupportedLanguages.ITA)
                    return "it-it";
                else if (language == SupportedLanguages.JPN)
                    return "ja-jp";
                else if (language == SupportedLanguages.KOR)
                    return "ko-kr";
                else if (language == SupportedLanguages.NOR)
                    return "nn-no";
                else if (language == SupportedLanguages.POL)
                    return "pl-pl";
                else if (language == SupportedLanguages.RUS)
                    return "ru-ru";
                else if (language == SupportedLanguages.SPA)
                    return "es-es";
                else if (language == SupportedLanguages.SWE)
                    return "sv-se";
                else if (language == SupportedLanguages.TUR)
                    return "tr-tr";
                else
                    return "en-us";
            }

            /// <summary>
            /// Converts a common system culture language code to a SupportedLanguage.
            /// </summary>
            /// <param name="language">The language to convert.</param>
            /// <returns>Returns a common system culture language code.</returns>
            public static SupportedLanguages FromSystemCultureString(string language)
            {
                // Lower-casing lets names such as "pt-BR" or "ZH-TW" match the lower-case literals
                // below. As in FromString, a null argument throws here because the input is
                // dereferenced before any test.
                language = language.ToLower();
                // Each language matches either its bare name or that name followed by a hyphen, so
                // "ar-sa" gives ARA, while "arn-cl" matches nothing and falls through to ENG.
                // Several names collapse onto one member: every "pt" culture including "pt-pt"
                // gives BRA, "nds" gives GER, and "nb", "no" and "nn" all give NOR.
                if (language == "ar" || language.StartsWith("ar-"))
                    return SupportedLanguages.ARA;
                else if (language == "pt" || language.StartsWith("pt-"))
                    return SupportedLanguages.BRA;
                else if (language == "cs" || language.StartsWith("cs-"))
                    return SupportedLanguages.CZH;
                else if (language.StartsWith("zh"))
                {
                    // Only these four exact names become CHT. Any other name starting with "zh",
                    // such as "zh", "zh-cn", "zh-sg" or "zh-hant", becomes CHS. Because this test
                    // has no hyphen, a name like "zha" also lands in this branch.
                    if (language == "zh-hk" || language == "zh-mo" || language == "zh-tw" || language == "zh-cht")
                        return SupportedLanguages.CHT;
                    else
                        return SupportedLanguages.CHS;
                }
                else if (language == "da" || language.StartsWith("da-"))
                    return SupportedLanguages.DAN;
                else if (language == "nl" || language.StartsWith("nl-"))
                    return SupportedLanguages.DUT;
                else if (language == "en" || language.StartsWith("en-"))
                    return SupportedLanguages.ENG;
                else if (language == "fi" || language.StartsWith("fi-"))
                    return SupportedLanguages.FIN;
                else if (language == "fr" || language.StartsWith("fr-"))
                    return SupportedLanguages.FRE;
                else if (language == "de" || language.StartsWith("de-") || language == "nds" || language.StartsWith("nds-"))
                    return SupportedLanguages.GER;
                else if (language == "hu" || language.StartsWith("hu-"))
                    return SupportedLanguages.HUN;
                else if (language == "it" || language.StartsWith("it-"))
                    return SupportedLanguages.ITA;
                else if (language == "ja" || language.StartsWith("ja-"))
                    return SupportedLanguages.JPN;
                else if (language == "ko" || language.StartsWith("ko-"))
                    return SupportedLanguages.KOR;
                else if (language == "nb" || language.StartsWith("nb-") || language == "no" || language.StartsWith("no-") || language == "nn" || language.StartsWith("nn-"))
                    return SupportedLanguages.NOR;
                else if (language == "pl" || language.StartsWith("pl-"))
                    return SupportedLanguages.POL;
                else if (language == "ru" || language.StartsWith("ru-"))
                    return SupportedLanguages.RUS;
                else if (language == "es" || language.StartsWith("es-"))
                    return SupportedLanguages.SPA;
                else if (language == "sv" || language.StartsWith("sv-"))
                    return SupportedLanguages.SWE;
                else if (language == "tr" || language.StartsWith("tr-"))
                    return SupportedLanguages.TUR;
                else
                    return SupportedLanguages.ENG;
            }

            /// <summary>
            /// Yields the lower-case member name: GER gives "ger", which FromString maps back to
            /// GER. Being static and taking a parameter, it is an overload beside object.ToString,
            /// not an override of it.
            /// </summary>
            public static string ToString(SupportedLanguages language)
            {
                return language.ToString().ToLowerInvariant();
            }

            public static SupportedLanguages FromString(string language)
            {
                // Makes the match case-insensitive, so "GER", "Ger" and "ger" all give GER. A null
                // argument throws here.
                language = language.ToLowerInvariant();
                // Unrecognised names fall to the final else and give ENG, and so does "eng"
                // itself, which has no branch.
                if (language == "ara")
                    return SupportedLanguages.ARA;
                else if (language == "bra")
                    return SupportedLanguages.BRA;
                else if (language == "czh")
                    return SupportedLanguages.CZH;
                else if (language == "chs")
                    return SupportedLanguages.CHS;
                else if (language == "cht")
                    return SupportedLanguages.CHT;
                else if (language == "dan")
                    return SupportedLanguages.DAN;
                else if (language == "dut")
                    return SupportedLanguages.DUT;
                else if (language == "fin")
                    return SupportedLanguages.FIN;
                else if (language == "fre")
                    return SupportedLanguages.FRE;
                else if (language == "ger")
                    return SupportedLanguages.GER;
                else if (language == "hun")
                    return SupportedLanguages.HUN;
                else if (language == "ita")
                    return SupportedLanguages.ITA;
                else if (language == "jpn")
                    return SupportedLanguages.JPN;
                else if (language == "kor")
                    return SupportedLanguages.KOR;
                else if (language == "nor")
                    return SupportedLanguages.NOR;
                else if (language == "pol")
                    return SupportedLanguages.POL;
                else if (language == "rus")
                    return SupportedLanguages.RUS;
                else if (language == "spa")
                    return SupportedLanguages.SPA;
                else if (language == "swe")
                    return SupportedLanguages.SWE;
                else if (language == "tur")
                    return SupportedLanguages.TUR;
                else
                    return SupportedLanguages.ENG;
            }
        }

        /// <summary>
        /// Every converter refers to members by name and falls back to ENG. A member added here but
        /// left out of a chain silently gets the English mapping there, so the member list and all
        /// the chains must be kept in step.
        /// </summary>
        public enum SupportedLanguages
        {
            ARA,
            BRA,
            CZH,
            CHS,
            CHT,
            DAN,
            DUT,
            /// <summary>
            /// No To... method tests ENG explicitly; each one gives it the value of its final else.
            /// </summary>
            ENG,
            FIN,
            FRE,
            GER,
            HUN,
            ITA,
            JPN,
            KOR,
            NOR,
            POL,
            RUS,
            SPA,
            SWE,
            TUR,
        };
    }
}
