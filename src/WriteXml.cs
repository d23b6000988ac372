/*
 * Builds XML text in one static string by inserting and splicing text, with no DOM. createXml
 * resets it to a declaration plus one empty root; the add methods insert empty elements, raw
 * fragments, valued children and attributes at positions found with IndexOf, and the update
 * methods splice a new value between located boundaries. Each call edits the result of the
 * previous one, so call order shapes the output, and every search uses the first occurrence of its
 * text. Names and values are inserted exactly as given, with no escaping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



class WriteXml
{
    /// <summary>
    /// Holds only the declaration at first, so a root must be added before other edits can find
    /// their targets.
    /// </summary>
    public static string xmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
    private static string classString;

    public static string ClassString
    {
        get { return classString; }
        set { classString = value; }
    }

    /// <summary>
    /// With an empty headElement the new element goes right after "?&gt;"; otherwise it goes just
    /// before the first closing tag of headElement and becomes its last child, so
    /// "&lt;a&gt;&lt;/a&gt;" with ("a", "b") gives "&lt;a&gt;&lt;b&gt;&lt;/b&gt;&lt;/a&gt;". If
    /// that closing tag is absent, IndexOf returns -1 and Insert throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static string addElement(string headElement, string addElement)
    {
        if (headElement.Equals(string.Empty))
        {
            int lastIndex = xmlString.IndexOf("?>");
            xmlString = xmlString.Insert(lastIndex + 2, "<" + addElement + ">" + "</" + addElement + ">");
        }
        else
        {
            int lastIndex = xmlString.IndexOf("</" + headElement + ">");
            xmlString = xmlString.Insert(lastIndex, "<" + addElement + ">" + "</" + addElement + ">");
        }
        return xmlString;
    }

    public static void addxmlString(string headElement, string addxmlString)
    {
        if (headElement.Equals(string.Empty))
        {
            int lastIndex = xmlString.IndexOf("?>");
            xmlString = xmlString.Insert(lastIndex + 2, addxmlString);
        }
        else
        {
            // The fragment goes right after the '>' that ends the first opening tag of
            // headElement, making it the first child. For "<a x=\"1\">", tmpstr starts at "
            // x=\"1\">", its '>' is at 6, and the insert position tmpindex + 2 + 1 + 6 is the
            // character after that '>'.
            int tmpindex = xmlString.IndexOf("<" + headElement);
            string tmpstr = xmlString.Substring(tmpindex + 1 + headElement.Length);

            int lastIndex = tmpstr.IndexOf(">");
            xmlString = xmlString.Insert(tmpindex + 2 + headElement.Length + lastIndex, addxmlString);
        }
    }
    //通过headelement建立节点值
    public static string createXml(string element)
    {
        xmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        xmlString += "<" + element + ">" + "</" + element + ">";
        return xmlString;
    }
    //添加子节点的属性信息
    public static string addAttribute(string element, string attbiuteName, int attbiuteValue)
    {
        // Inserts right after the first occurrence of the element text, so a later attribute lands
        // before earlier ones: adding n=5 then m=6 to "<a>" gives "<a m=6 n=5>". This overload
        // writes the value without quotes, the form the int updateAttribute expects.
        int lastIndex = xmlString.IndexOf(element);
        if (lastIndex != -1)
        {
            xmlString = xmlString.Insert(lastIndex + element.Length, " " + attbiuteName + "=" + attbiuteValue);
        }

        return xmlString;
    }

    public static string addAttribute(string Element, string attbiuteName, string attbiuteValue)
    {
        int lastIndex = xmlString.IndexOf(Element);
        if (lastIndex != -1)
        {
            // Same placement as the int overload, but the value is wrapped in double quotes.
            xmlString = xmlString.Insert(lastIndex + Element.Length, " " + attbiuteName + "=\"" + attbiuteValue + "\"");
        }

        return xmlString;
    }
    //    更新子节点的属性信息
    public static string updateAttribute(string element, string attbiuteName, string attbiuteValue)
    {
        // Finds the first "<element", then the first attbiuteName after it, then that attribute's
        // opening quote; everything through the quote is kept, the old value up to the next quote
        // is dropped, and the rest is kept. "<a n=\"old\">" with "new" becomes "<a n=\"new\">".
        int firstIndex = xmlString.IndexOf("<" + element);
        string tmpstr1 = xmlString.Substring(0, firstIndex);

        string fromElement = xmlString.Remove(0, firstIndex);
        // The name is matched as plain text, so the first occurrence after "<element" is used even
        // if it is part of a longer name or a value.
        int nameIndex = fromElement.IndexOf(attbiuteName);
        string fromName = fromElement.Substring(nameIndex, fromElement.Length - nameIndex);
        //新首节点的属性值
        int quoteIndex = fromName.IndexOf("\"");
        string first = xmlString.Substring(0, firstIndex + nameIndex + quoteIndex + 1);

        //获取老节点的属性值
        string afterQuote = fromName.Substring(quoteIndex + 1, fromName.Length - quoteIndex - 1);
        int closeQuoteIndex = afterQuote.IndexOf("\"");
        string last = afterQuote.Substring(closeQuoteIndex, afterQuote.Length - closeQuoteIndex);

        xmlString = first + attbiuteValue + last;

        return xmlString;
    }

    /// <summary>
    /// For unquoted values, the old value starts after the first '=' following the name and ends at
    /// the nearer of the next space or '&gt;'. Updating n to 7 in "&lt;a n=5 m=6&gt;" keeps "
    /// m=6&gt;" and gives "&lt;a n=7 m=6&gt;".
    /// </summary>
    public static string updateAttribute(string element, string attbiuteName, int attbiuteValue)
    {
        int firstIndex = xmlString.IndexOf("<" + element);
        string tmpstr1 = xmlString.Substring(0, firstIndex);

        string fromElement = xmlString.Remove(0, firstIndex);
        int nameIndex = fromElement.IndexOf(attbiuteName);
        string fromName = fromElement.Substring(nameIndex, fromElement.Length - nameIndex);
        //新首节点的属性值
        int equalsIndex = fromName.IndexOf("=");
        string first = xmlString.Substring(0, firstIndex + nameIndex + equalsIndex + 1);

        //获取老节点的属性值
        string afterEquals = fromName.Substring(equalsIndex + 1, fromName.Length - equalsIndex - 1);

        //最后保留的内容
        string last = string.Empty;
        int spaceIndex = afterEquals.IndexOf(" ");
        int closeIndex = afterEquals.IndexOf(">");

        // These tests pick whichever of space and '>' comes first, or the only one found; if
        // neither exists, xmlString is left unchanged.
        if (spaceIndex < closeIndex && spaceIndex > -1)
        {
            last = afterEquals.Substring(spaceIndex, afterEquals.Length - spaceIndex);
            xmlString = first + attbiuteValue + last;
        }
        if (spaceIndex > closeIndex && closeIndex > -1)
        {
            last = afterEquals.Substring(closeIndex, afterEquals.Length - closeIndex);
            xmlString = first + attbiuteValue + last;
        }
        if (spaceIndex == -1 && closeIndex != -1)
        {
            last = afterEquals.Substring(closeIndex, afterEquals.Length - closeIndex);
            xmlString = first + attbiuteValue + last;
        }
        if (closeIndex == -1 && spaceIndex != -1)
        {
            last = afterEquals.Substring(spaceIndex, afterEquals.Length - spaceIndex);
            xmlString = first + attbiuteValue + last;
        }

        return xmlString;
    }
    //添加子节点的信息
    public static string addElement(string element, string elementName, string elementValue)
    {
        // Adds <elementName>elementValue</elementName> as the last child of the first element
        // closed by "</element>"; the text is unchanged if that tag is missing.
        int lastIndex = xmlString.IndexOf("</" + element + ">");
        if (lastIndex != -1)
        {
            xmlString = xmlString.Insert(lastIndex, "<" + elementName + ">" + elementValue + "</" + elementName + ">");
        }
        return xmlString;
    }
    //更新子节点的信息
    public static string updateElement(string element, string elementName, string elementValue)
    {
        int firstIndex = xmlString.IndexOf("<" + elementName + ">");
        int lastIndex = xmlString.IndexOf("</" + elementName + ">");

        // Keeps everything through "<elementName>" (the name plus 2 for '<' and '>'); the long
        // start index for last reduces to lastIndex, so last begins at the closing tag. "<b>1</b>"
        // with "2" becomes "<b>2</b>".
        string first = xmlString.Substring(0, firstIndex + elementName.Length + 2);
        string last = xmlString.Substring(firstIndex + elementName.Length + 2 + (lastIndex - (firstIndex + elementName.Length + 2)), xmlString.Length - firstIndex - elementName.Length - 2 - (lastIndex - (firstIndex + elementName.Length + 2)));
        xmlString = first + elementValue + last;
        return xmlString;
    }

}
