/*
 * Checks how Configuration.SetUICulture picks the UI language from command-line arguments, how a
 * right-to-left culture mirrors a form, and that Language.Convert round-trips every enum value.
 * SetUICulture changes process-wide state (Language.OSLanguage and CurrentUICulture), so Dispose
 * puts back 1033 after each test.
 */
using InstallationAssistant.Tool;
using System;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace InstallationAssistant.Tests
{
    public class LanguageTests : IDisposable
    {
        public void Dispose()
        {
            // Restores English so that later tests do not run under whatever culture this test
            // left behind.
            Configuration.SetUICulture(new[] { "/l:1033" });
        }

        [Fact]
        public void LanguageArgumentIsKeptOnlyWhenTheLanguagesSettingHasItsLetter()
        {
            // The /l argument is found even when it is not the first element of the array.
            Configuration.SetUICulture(new[] { "setup.exe", "/l:1031" });
            Assert.Equal(Language.SupportedLanguages.GER, Language.OSLanguage);
            Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);

            // French is not in the test setting "EGU".
            Configuration.SetUICulture(new[] { "-L:1036" });
            // The argument names a language whose letter is missing from the setting, so both the
            // enum and the culture fall back to English.
            Assert.Equal(Language.SupportedLanguages.ENG, Language.OSLanguage);
            Assert.Equal("en-US", CultureInfo.CurrentUICulture.Name);
        }

        [Fact]
        public void RightToLeftLanguageMirrorsTheForms()
        {
            Configuration.SetUICulture(new[] { "/l:1025" });
            Assert.Equal(Language.SupportedLanguages.ARA, Language.OSLanguage);
            Assert.True(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);

            using (Form form = new Form())
            {
                // The helper takes the direction flag from the current culture rather than
                // deciding it itself.
                new RightToLeftHelper(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft).Control_SetRTL(form);
                Assert.Equal(RightToLeft.Yes, form.RightToLeft);
                // In WinForms, RightToLeftLayout mirrors the form only together with
                // RightToLeft.Yes, so the test checks both.
                Assert.True(form.RightToLeftLayout);
            }
        }

        [Fact]
        public void EveryLanguageSurvivesEachConverterRoundTripWithItsOwnLetter()
        {
            // Letters are joined into one string. DoesNotContain then checks substrings, so each
            // new letter must not appear anywhere in those already seen.
            string letters = "";
            foreach (Language.SupportedLanguages language in Enum.GetValues(typeof(Language.SupportedLanguages)))
            {
                Assert.Equal(language, Language.Convert.FromMsiLanguageCode(Language.Convert.ToMsiLanguageCodeString(language)));
                Assert.Equal(language, Language.Convert.FromSystemCultureString(Language.Convert.ToSystemCultureString(language)));
                Assert.Equal(language, Language.Convert.FromString(Language.Convert.ToString(language)));
                string letter = Language.Convert.ToLanguageLetterString(language);
                Assert.DoesNotContain(letter, letters);
                letters += letter;
            }

            // An unknown MSI code falls back to ENG. zh-TW gives the traditional variant, a bare
            // "zh" gives the simplified one, and pt-PT is folded into BRA.
            Assert.Equal(Language.SupportedLanguages.ENG, Language.Convert.FromMsiLanguageCode("9999"));
            Assert.Equal(Language.SupportedLanguages.CHT, Language.Convert.FromSystemCultureString("zh-TW"));
            Assert.Equal(Language.SupportedLanguages.CHS, Language.Convert.FromSystemCultureString("zh"));
            Assert.Equal(Language.SupportedLanguages.BRA, Language.Convert.FromSystemCultureString("pt-PT"));
        }
    }
}
