/*
 * Reads an attribute value from an XElement, returning an empty string instead of throwing when
 * the element or the attribute is missing.
 */
using System.Xml.Linq;

namespace InstallationAssistant.Tool
{
    internal class XmlEx
    {
        public static string GetAttributeSafe(XElement element, string attribute)
        {
            if (element == null)
                return "";
            else if (element.Attribute(attribute) == null)
                return "";
            else if (element.Attribute(attribute).Value == null)
                return "";
            else
                return element.Attribute(attribute).Value;
        }
    }
}
