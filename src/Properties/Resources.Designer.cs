namespace InstallationAssistant.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InstallationAssistant.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap _001 {
            get {
                object obj = ResourceManager.GetObject("_001", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap welcome {
            get {
                object obj = ResourceManager.GetObject("welcome", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap welcome_mirror {
            get {
                object obj = ResourceManager.GetObject("welcome_mirror", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation Assistant.
        /// </summary>
        internal static string String_Title {
            get {
                return ResourceManager.GetString("String_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Installation Assistant is not configured: the settings info, url and key are required..
        /// </summary>
        internal static string String_MissingAppConfig {
            get {
                return ResourceManager.GetString("String_MissingAppConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The download server is not available..
        /// </summary>
        internal static string String_DownloadServerError {
            get {
                return ResourceManager.GetString("String_DownloadServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The setup information could not be downloaded. Check your internet connection and try again..
        /// </summary>
        internal static string String_InfoXml_DownloadError {
            get {
                return ResourceManager.GetString("String_InfoXml_DownloadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The setup information downloaded from the server is not valid..
        /// </summary>
        internal static string String_InfoXml_Invalid {
            get {
                return ResourceManager.GetString("String_InfoXml_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The setup package could not be downloaded..
        /// </summary>
        internal static string String_SetupFile_DownloadError {
            get {
                return ResourceManager.GetString("String_SetupFile_DownloadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The setup package could not be unpacked..
        /// </summary>
        internal static string String_UnpackSetup_Error {
            get {
                return ResourceManager.GetString("String_UnpackSetup_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to cancel the installation?.
        /// </summary>
        internal static string String_Dialog_Cancel {
            get {
                return ResourceManager.GetString("String_Dialog_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is not enough free disk space for the installation..
        /// </summary>
        internal static string String_FreeSpaceError_1 {
            get {
                return ResourceManager.GetString("String_FreeSpaceError_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} MB is needed on drive {1}..
        /// </summary>
        internal static string String_FreeSpaceError_2 {
            get {
                return ResourceManager.GetString("String_FreeSpaceError_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free some disk space and start the installation again..
        /// </summary>
        internal static string String_FreeSpaceError_3 {
            get {
                return ResourceManager.GetString("String_FreeSpaceError_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting the installation....
        /// </summary>
        internal static string String_ActionProgress_Starting {
            get {
                return ResourceManager.GetString("String_ActionProgress_Starting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading the setup package....
        /// </summary>
        internal static string String_ActionProgress_Downloading {
            get {
                return ResourceManager.GetString("String_ActionProgress_Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpacking the setup package....
        /// </summary>
        internal static string String_ActionProgress_Unpacking {
            get {
                return ResourceManager.GetString("String_ActionProgress_Unpacking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading the language pack....
        /// </summary>
        internal static string String_ActionProgress_DownloadingLP {
            get {
                return ResourceManager.GetString("String_ActionProgress_DownloadingLP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installing....
        /// </summary>
        internal static string String_ActionProgress_Installing {
            get {
                return ResourceManager.GetString("String_ActionProgress_Installing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thank you for installing.
        /// </summary>
        internal static string String_ADDefault_Line1 {
            get {
                return ResourceManager.GetString("String_ADDefault_Line1", resourceCulture);
            }
        }
    }
}
