/*
 * Picks a font size so that a text fits within a share of an area width, compensating for display
 * DPI. ReCalculateFont measures the text at the original size and shrinks it one point at a time
 * while it is too wide. It then divides the chosen size by GetDisplayScale. The caller owns the
 * returned Font.
 */
using InstallationAssistant.Tool.Logging;
using System.Drawing;

namespace InstallationAssistant.Tool
{
    internal class GraphicsEx
    {
        #region Static Methods

        public static Font ReCalculateFont(string text, float areaWidth, Graphics graphics, Font originalFont, double maxTextWidthInPercent)
        {
            Log.WriteWarning("ReCalculateFont. Original font size='{0}'", originalFont.Size);
            Log.WriteWarning("ReCalculateFont. Image width='{0}'", areaWidth);

            float scale = GetDisplayScale(graphics);
            Log.WriteWarning("ReCalculateFont. GetDisplayScale='{0}'", scale);


            Font resultFont = null;
            double textWidth = graphics.MeasureString(text, originalFont).Width;
            Log.WriteWarning("ReCalculateFont. Actual font width='{0}'", textWidth);
            
            // maxTextWidthInPercent is a fraction: an area of 200 with 0.8 gives a limit of 160. A
            // text exactly at the limit still counts as too wide.
            if (areaWidth * maxTextWidthInPercent <= textWidth)
            {
                float fontSize = originalFont.Size;
                // The body runs at least once, and the loop stops when the text fits or the size
                // drops below 8. So a font of 10 can end at 7 at the smallest.
                do
                {

                    fontSize -= 1;
                    if (resultFont != null)
                        resultFont.Dispose();
                    resultFont = new Font(originalFont.FontFamily, fontSize);
                    textWidth = graphics.MeasureString(text, resultFont).Width;
                    Log.WriteWarning("ReCalculateFont. Actual font width='{0}'", textWidth);
                    
                }
                while (fontSize >= 8 && areaWidth * maxTextWidthInPercent <= textWidth);

                    if (resultFont != null)
                    {
                        resultFont.Dispose();
                        // Measuring uses unscaled sizes, and only the final font is divided by the
                        // scale; for example, 9 at 144 DPI becomes 6.
                        resultFont = new Font(originalFont.FontFamily, fontSize / scale);
                        Log.WriteWarning("ReCalculateFont. New font size='{0}'", resultFont.Size);
                        return resultFont;
                    }
            }

            Log.WriteWarning("ReCalculateFont. No change.");

            resultFont = new Font(originalFont.FontFamily, originalFont.Size / scale);
            return resultFont;
        }

        public static float GetDisplayScale(Graphics graphics) 
        {
            float ret = 96f / 96; // default

            if (graphics != null)
            {
                // A DpiX of 144 gives 1.5, and a null Graphics falls back to 1.
                ret = (graphics.DpiX / 96);
            }

            return ret;
        }
        #endregion
    }
}
