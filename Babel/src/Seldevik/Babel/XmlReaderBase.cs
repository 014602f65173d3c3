/*
 * Reads typed values from the attributes of an XML element and returns a default when the
 * attribute is absent. A present attribute is converted with Convert, so text that does not parse
 * throws an exception instead of falling back to the default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;

namespace Seldevik.Babel
{
    public class XmlReaderBase 
    {
        public Guid ReadId(XmlElement xelem)
        {
            // The id attribute has no default, and its text is parsed directly as a Guid.
            return new Guid(xelem.GetAttribute("id"));
        }

        public  Point ReadPoint(XmlElement xelem, string name)
        {
            if (xelem.HasAttribute(name))
            {
                // The attribute holds two numbers separated by '=', so "3.5=7" gives (3.5, 7).
                // Text without '=' uses the same number for both coordinates, so "4" gives (4, 4).
                var p =
                    Convert.ToDouble(xelem.GetAttribute(name).Split('=').First());
                var p1 = Convert.ToDouble(xelem.GetAttribute(name).Split('=').Last());
                return new Point(p, p1);
            }
            // A missing attribute yields the origin, because this method takes no default
            // parameter.
            return new Point(0.0, 0.0);
        }

        public int ReadInt32(XmlElement xelem, string name, int defaultValue = 0)
        {
            if (xelem.HasAttribute(name))
                return Convert.ToInt32(xelem.GetAttribute(name));
            else
                return defaultValue;
        }

        public bool ReadBoolean(XmlElement xelem, string name, bool defaultValue = false)
        {
            if (xelem.HasAttribute(name))
                return Convert.ToBoolean(xelem.GetAttribute(name));
            else
                return defaultValue;
        }

        public string ReadString(XmlElement xelem, string name, string defaultValue = null)
        {
            if (xelem.HasAttribute(name))
                return xelem.GetAttribute(name);
            else
                return defaultValue;
        }

        public double ReadDouble(XmlElement xelem, string name, double defaultValue = 0)
        {
            // Parsing uses the current culture, so the decimal separator follows the thread's
            // settings.
            if (xelem.HasAttribute(name))
                return Convert.ToDouble(xelem.GetAttribute(name));
            else
                return defaultValue;
        }
    }
}
