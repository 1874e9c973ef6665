/*
 * Builds, serializes and reads XML DOM nodes, turning attribute text into typed values and back.
 * Every typed reader calls the defaulting AStr. A missing attribute yields the caller's default,
 * text that is present is parsed and may throw, and a non-element node always throws. Every writer
 * ends in SetA(string), which does nothing on non-element nodes. Matching readers and writers
 * share one text format, so dates, floats and enums round-trip.
 */
using lornerex.App;
using lornerex.App.Localization;
using System;
using System.Text;
using System.Xml;
using System.Net.Mail;
using System.Globalization;


namespace lornerex.App.Text;

public static class bbXml
{
    /// <summary>
    /// An XmlDocument has no OwnerDocument, so when the parent is the document itself it creates
    /// the element directly. The new element is appended as the last child and returned for further
    /// nesting.
    /// </summary>
    public static XmlNode CreateNode(XmlNode parentNode, string nodeName)
    {
        XmlDocument doc;
        if (parentNode is XmlDocument document) doc = document;
        else doc = parentNode.OwnerDocument;
        XmlNode retvalNode = doc.CreateElement(nodeName);
        parentNode.AppendChild(retvalNode);
        return retvalNode;
    }

    /// <summary>
    /// The writer is disposed before ToString so its buffered output is flushed. With a string
    /// target, any declaration that is written names UTF-16 as the encoding.
    /// </summary>
    public static string SaveToXml(XmlDocument document, bool Indent, bool OmitXmlDeclaration)
    {
        XmlWriterSettings writersettings = new XmlWriterSettings();
        writersettings.Indent = Indent;
        writersettings.OmitXmlDeclaration = OmitXmlDeclaration;

        StringBuilder sb = new StringBuilder();

        using (XmlWriter writer = XmlWriter.Create(sb, writersettings))
        {
            document.Save(writer);
        }

        return sb.ToString();
    }

    
    
    /// <summary>
    /// Enum.Parse is case-sensitive, also accepts numeric text and throws on an unknown name. Only
    /// a missing attribute returns defvalue.
    /// </summary>
    public static object AEnum(XmlNode node, string attrname, Type enumType, object defvalue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return Enum.Parse(enumType, sval);
        }

        return defvalue;
    }

    public static T AEnum<T>(XmlNode node, string attrname, T defvalue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return (T)Enum.Parse(typeof(T), sval);
        }

        return defvalue;
    }

    /// <summary>
    /// Required read: throws when the attribute is missing as well as for non-element nodes. An
    /// attribute with an empty value returns an empty string.
    /// </summary>
    public static string AStr(XmlNode node, string attrname)
    {
        if (node is XmlElement element)
        {
            var attr = element.GetAttributeNode(attrname);
            if (attr == null) throw new Exception($@"Attribute '{attrname}' not found in element '{node.Name}' ! ");
            return attr.Value;
        }

        throw new Exception($@"Attribute '{attrname}' not found in node '{node.Name}' ! ");
    }

    public static void SetText(XmlNode node, string text)
    {
        node.InnerText = text ?? "";
    }
    
    public static string GetText(XmlNode node)
    {
        return node.InnerText;
    }
    
    public static string GetValue(XmlNode node)
    {
        return node.Value;
    }
    
    /// <summary>
    /// An existing attribute of that name is overwritten.
    /// </summary>
    public static void SetA(XmlNode node, string attrname, string value)
    {
        if (node is XmlElement element)
        {
            element.SetAttribute(attrname, value);
        }
    }

    public static string AStr(XmlNode node, string attrname, string defValue)
    {
        if (node is XmlElement element)
        {
            var attr = element.GetAttributeNode(attrname);
            if (attr == null) return defValue;
            return attr.Value;
        }

        throw new Exception($@"Attribute '{attrname}' not found in node '{node.Name}' ! ");
    }

    /// <summary>
    /// int.Parse uses the current culture and throws on empty or non-numeric text.
    /// </summary>
    public static int AInt(XmlNode node, string attrname, int defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return int.Parse(sval);
        }

        return defValue;
    }

    public static int AInt(XmlNode node, string attrname)
    {
        return int.Parse(AStr(node, attrname));
    }
    
    public static long ALong(XmlNode node, string attrname, long defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return long.Parse(sval);
        }

        return defValue;
    }

    /// <summary>
    /// Uses the invariant number format, so "1.5" reads as one and a half whatever the machine's
    /// culture.
    /// </summary>
    public static float AFloat(XmlNode node, string attrname, float defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {

            return Convert.ToSingle(sval, CultureInfo.InvariantCulture.NumberFormat);
        }

        return defValue;
    }
    
    public static double ADoublet(XmlNode node, string attrname, double defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return Convert.ToDouble(sval, CultureInfo.InvariantCulture.NumberFormat);
        }

        return defValue;
    }

    /// <summary>
    /// Any letter case of "true" or "false" parses, which matches the "True" or "False" that
    /// SetABool writes.
    /// </summary>
    public static bool ABool(XmlNode node, string attrname, bool defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            return bool.Parse(sval);
        }

        return defValue;
    }

    /// <summary>
    /// Characters 0-3 are the year, 4-5 the month and 6-7 the day; anything after them is ignored.
    /// Shorter text makes Substring throw, and an impossible day makes the DateTime constructor
    /// throw.
    /// </summary>
    public static DateTime ADateTimeYYYYMMDD(XmlNode node, string attrname, DateTime defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            int y = int.Parse(sval.Substring(0, 4));
            int m = int.Parse(sval.Substring(4, 2));
            int d = int.Parse(sval.Substring(6, 2));
            return new DateTime(y, m, d);
        }

        return defValue;
    }

    /// <summary>
    /// Adds the hour at 8-9 and the minute at 10-11. Here M is the month and m the minute, and
    /// seconds are always zero.
    /// </summary>
    public static DateTime ADateTimeYYYYMMDDHHMM(XmlNode node, string attrname, DateTime defValue)
    {
        var sval = AStr(node, attrname, null);
        if (sval != null)
        {
            int y = int.Parse(sval.Substring(0, 4));
            int M = int.Parse(sval.Substring(4, 2));
            int d = int.Parse(sval.Substring(6, 2));
            int h = int.Parse(sval.Substring(8, 2));
            int m = int.Parse(sval.Substring(10, 2));
            return new DateTime(y, M, d, h, m, 0);
        }

        return defValue;
    }
    
    public static void SetA(XmlNode node, string attrname, int value)
    {
        SetA(node, attrname, value.ToString());
    }
    
    /// <summary>
    /// round float to 1 decimal place
    /// </summary>
    public static void SetARoundFloat(XmlNode node, string attrname, float value)
    {
        // Math.Round rounds halves to even. 2.46 scales to 24.6, rounds to 25 and is written as
        // 2.5, but 0.25 scales to 2.5, rounds to 2 and is written as 0.2.
        value = (float) Math.Round(value * 10.0f) / 10.0f;
        SetAFloat(node, attrname, value);
    }

    public static void SetA(XmlNode node, string attrname, long value)
    {
        SetA(node, attrname, value.ToString(CultureInfo.InvariantCulture));
    }
    
    public static void SetAHex(XmlNode node, string attrname, long value)
    {
        SetA(node, attrname, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void SetAFloat(XmlNode node, string attrname, float value)
    {
        SetA(node, attrname, value.ToString(CultureInfo.InvariantCulture));
    }
    
    public static void SetADouble(XmlNode node, string attrname, double value)
    {
        SetA(node, attrname, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Writes the enum name, or a comma-separated list for flags, which is the form AEnum parses
    /// back.
    /// </summary>
    public static void SetAEnum(XmlNode node, string attrname, object value)
    {
        SetA(node, attrname, value.ToString() ?? "");
    }

    public static void SetABool(XmlNode node, string attrname, bool value)
    {
        SetA(node, attrname, value.ToString());
    }

    public static void SetADateTimeYYYYMMDD(XmlNode node, string attrname, DateTime value)
    {
        SetA(node, attrname, value.ToString("yyyyMMdd"));
    }

    public static void SetADateTimeYYYYMMDDHHMM(XmlNode node, string attrname, DateTime value)
    {
        SetA(node, attrname, value.ToString("yyyyMMddHHmm"));
    }
}
