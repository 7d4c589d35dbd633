using System;
using System.Collections.Generic;

namespace InstallationAssistant.Information
{
    /// <summary>
    /// Object containing all dynamic which need to be shown and downloaded for this installation
    /// </summary>
    public class AssistantInfo
    {
        /// <summary>
        /// Object used for storing location information to the file on the server
        /// and the name and location to store locally
        /// </summary>
        public class LocationInfo
        {
            /// <summary>
            /// Location on the server
            /// </summary>
            public string Server = "";
            /// <summary>
            /// Local name and location
            /// </summary>
            public string Local = "";
            /// <summary>
            /// Size of the file
            /// </summary>
            public double SizeInBytes = 0;

            /// <summary>
            /// Creates a LocationInfo type object
            /// </summary>
            public LocationInfo() { }
            /// <summary>
            /// Creates a LocationInfo type object
            /// </summary>
            public LocationInfo(string server, string local, double sizeInbytes)
            {
                // No checks are done here, so null paths or a negative size are stored as given.
                Server = server;
                Local = local;
                SizeInBytes = sizeInbytes;
            }
        }

        /// <summary>
        /// Object to store Text Information when drawing on the images, language information or the agreements
        /// </summary>
        public class TextInfo
        {
            /// <summary>
            /// Enum to define left, center oris right placing of a text element
            /// </summary>
            public enum TextHorizontalAlign
            {
                /// <summary>
                /// Kept negative because X also stores plain pixel offsets; any code reading X must
                /// check for these three values before using it as a coordinate.
                /// </summary>
                Center = -1,
                Left = -2,
                Right = -3
            }

            /// <summary>
            /// Enum to define top, center or bottom placing of a text element
            /// </summary>
            public enum TextVerticalAlign
            {
                /// <summary>
                /// Negative for the same reason as the horizontal values, so Y can hold either a
                /// named placement or a pixel offset.
                /// </summary>
                Center = -1,
                Top = -2,
                Bottom = -3
            }

            /// <summary>
            /// Actual text
            /// </summary>
            public string Text = "";
            /// <summary>
            /// Horizontal location of the text
            /// </summary>
            public int X = (int)TextHorizontalAlign.Center;
            /// <summary>
            /// Verical location of the text
            /// </summary>
            public int Y = (int)TextVerticalAlign.Top;
            /// <summary>
            /// Font size for this text 
            /// </summary>
            public int FontSize = 20;
            /// <summary>
            /// Color of the text
            /// </summary>
            public System.Drawing.Color Color = System.Drawing.ColorTranslator.FromHtml("#000000");

            /// <summary>
            /// Creates a TextInfo type object
            /// </summary>
            public TextInfo(string text, int x, int y, int fontSize, System.Drawing.Color color)
            {
                Text = text;
                X = x;
                Y = y;
                FontSize = fontSize;
                Color = color;
            }

            /// <summary>
            /// Creates a TextInfo type object
            /// </summary>
            public TextInfo(string text, string x, string y, string fontSize, string color)
            {
                Text = text;
                try
                {
                    // Named keywords are matched without regard to case; any other text must parse
                    // as an integer, which is taken as a pixel position. The named values are
                    // negative so they cannot be mistaken for a real coordinate.
                    if (x.ToLower() == "center")
                        X = (int)TextHorizontalAlign.Center;
                    else if (x.ToLower() == "left")
                        X = (int)TextHorizontalAlign.Left;
                    else if (x.ToLower() == "right")
                        X = (int)TextHorizontalAlign.Right;
                    else
                        X = Convert.ToInt32(x);
                }
                catch { } // Default value
                // A null or unparsable x leaves X at its default of Center, and the exception is
                // swallowed so the y, size and color still get parsed.
                try
                {
                    // Same scheme as X, but an unparsable y falls back to Top rather than Center,
                    // since that is the field's default.
                    if (y.ToLower() == "center")
                        Y = (int)TextVerticalAlign.Center;
                    else if (y.ToLower() == "top")
                        Y = (int)TextVerticalAlign.Top;
                    else if (y.ToLower() == "bottom")
                        Y = (int)TextVerticalAlign.Bottom;
                    else
                        Y = Convert.ToInt32(y);
                }
                catch { } // Default value
                // A null fontSize gives 0 from Convert.ToInt32 instead of throwing, so FontSize
                // can end up 0; only text that is not a number keeps the default of 20.
                try { FontSize = Convert.ToInt32(fontSize); }
                catch { } // Default value
                // Color names and hex strings such as "#FF0000" are both accepted. Input that is
                // missing, empty or does not parse keeps the default of black.
                try { if (!string.IsNullOrEmpty(color)) Color = System.Drawing.ColorTranslator.FromHtml(color); }
                catch { } // Default value

            }
        }

        /// <summary>
        /// Object to store location information and text information about images of the installation
        /// </summary>
        public class ImageInfo
        {
            /// <summary>
            /// Language code for this image
            /// </summary>
            public string Language = "";
            /// <summary>
            /// Location where the image is stored on the server
            /// and the name and location to store locally
            /// </summary>
            public LocationInfo Location = new LocationInfo("", "", 0);
            /// <summary>
            /// List of text objects, used for drawing on the image in specified language
            /// </summary>
            public List<TextInfo> Texts = new List<TextInfo>();

            /// <summary>
            /// Creates the ImageInfo type object
            /// </summary>
            public ImageInfo(string serverUrl, string localName)
            {
                // Location already exists when the field is initialised, so only its paths are set
                // here; SizeInBytes stays 0.
                Location.Server = serverUrl;
                Location.Local = localName;
            }

            /// <summary>
            /// Creates the ImageInfo type object
            /// </summary>
            public ImageInfo(string serverUrl, string localName, string language) : this(serverUrl, localName)
            {
                // The base constructor runs first, so the location is set before the language
                // code.
                Language = language;
            }

            /// <summary>
            /// Add text id the list of texts to draw on the image
            /// </summary>
            public void AddText(string text, string x, string y, string fontSize, string color)
            {
                // Text is appended in call order, and the list keeps that order.
                Texts.Add(new TextInfo(text, x, y, fontSize, color));
            }

            /// <summary>
            /// Add text id the list of texts to draw on the image
            /// </summary>
            public void AddText(string text, int x, int y, int fontSize, System.Drawing.Color color)
            {
                Texts.Add(new TextInfo(text, x, y, fontSize, color));
            }
        }

        /// <summary>
        /// Object to store location information and text information about License Agreement and Privacy statement
        /// </summary>
        public class AgreementInfo
        {
            /// <summary>
            /// Language code for this agreement
            /// </summary>
            public string Language = "";
            /// <summary>
            /// Location on the server and the name and location to store locally
            /// </summary>
            public LocationInfo Location = new LocationInfo("", "", 0);

            /// <summary>
            /// Creates the AgreementInfo type object
            /// </summary>
            public AgreementInfo() { }
        }

        /// <summary>
        /// Object to store location information and text information the installation language package
        /// </summary>
        public class LanguagePackInfo
        {
            /// <summary>
            /// Language code for this language pack
            /// </summary>
            public string Language = "";
            /// <summary>
            /// Location on the server and the name and location to store locally
            /// </summary>
            public LocationInfo Location = new LocationInfo("", "", 0);

            /// <summary>
            /// Creates the LanguagePackInfo type object
            /// </summary>
            public LanguagePackInfo() { }
        }

        /// <summary>
        /// Returns the location where the setup file can be downloaded from and stored
        /// </summary>
        public LocationInfo SetupFile
        {
            get
            {
                // Chosen again on every read, so callers always get the file that matches the
                // running OS and never need to know about both fields.
                if (InstallationAssistant.Tool.SystemEx.Is64BitOperatingSystem())
                    return Setup64File;
                else
                    return Setup32File;
            }
        }

        // Setup file locations
        public LocationInfo Setup64File = new LocationInfo("", "", 0);
        /// <summary>
        /// Both fields start with empty server and local paths and a size of 0 until they are
        /// filled in, so an unset entry holds empty strings rather than null.
        /// </summary>
        public LocationInfo Setup32File = new LocationInfo("", "", 0);

        // Images definition
        public List<ImageInfo> Images = new List<ImageInfo>();

        // Agreements
        public AgreementInfo LicenseAgreement = new AgreementInfo();
        /// <summary>
        /// Both agreements start with an empty language and location, so code that reads them gets
        /// empty strings rather than a null reference.
        /// </summary>
        public AgreementInfo PrivacyStatement = new AgreementInfo();

        // Message information
        public MessageInfo Message = new MessageInfo();
        public class MessageInfo
        {
            public enum MessageTypes
            {
                Ok = 0,
                Stop = 1
            }

            /// <summary>
            /// With no initialiser this defaults to Ok, because Ok is 0.
            /// </summary>
            public MessageTypes DialogType;
            public string Text = "";

            public MessageInfo() { }
        }

        // Language pack
        public LanguagePackInfo LanguagePackFile = new LanguagePackInfo();
    }
}
