/*
 * Reads app.config settings and chooses the UI culture at startup. SetUICulture starts from the OS
 * language and lets a /l: or -l: argument override it. It then falls back to English unless the
 * language appears in the "languages" setting, and applies the result to the current thread and to
 * all new threads.
 */
using InstallationAssistant.Tool.Logging;
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;

namespace InstallationAssistant.Tool
{
    internal class Configuration
    {
        #region Static Methods

        /// <summary>
        /// Returns an empty string, after logging, for a missing key or any read failure, so
        /// callers test for "" rather than null.
        /// </summary>
        public static string GetAppSetting(string name)
        {
            string value = "";
            try
            {
                value = ConfigurationManager.AppSettings[name];
                if (value == null) throw new Exception(string.Format("Missing information in app.config: {0}", name));
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                value = "";
            }

            return value;
        }



        public static void SetUICulture(string[] args)
        {
            //Processing command line arguments
            Language.SupportedLanguages Lang = Language.OSLanguage;

            foreach (string arg in args)
            {
                string lowerArg = arg.ToLower();
                // Matching is case-insensitive and the code after the first colon is converted. A
                // bad code is ignored, and with several such arguments the last valid one wins.
                if (lowerArg.StartsWith(@"/l:") || lowerArg.StartsWith(@"-l:"))
                {
                    try
                    {
                        Lang = Language.Convert.FromMsiLanguageCode(lowerArg.Split(':')[1]);
                    }
                    catch
                    {
                    }
                }
            }

            //What is the language of the User Interface? (default_language)
            string passedLang = Language.Convert.ToLanguageLetterString(Lang);
            string supported = Configuration.GetAppSetting("languages");

            // This is a plain substring check against the list; an empty or missing list always
            // forces English.
            if (supported == "" || !supported.Contains(passedLang)) Lang = Language.SupportedLanguages.ENG;



            CultureInfo ci = new CultureInfo(Language.Convert.ToSystemCultureString(Lang));

            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;

            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            Language.OSLanguage = Lang;
        }

        #endregion
    }
}
