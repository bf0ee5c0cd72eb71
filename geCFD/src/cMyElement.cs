/*
 * Keeps an XML element as plain lists of attributes and child elements, and turns the whole tree
 * into XmlElement nodes of a given XmlDocument.
 */
using System.Collections.Generic;
using System.Xml;

namespace geCFD
{
    public class cMyAttribute
    {
        public string Name = "";
        public string Value = "";
    }

    /// <summary>Un elemento XML con prefijo y espacio de nombres, sus atributos y sus elementos hijos.</summary>
    public class cMyElement
    {
        public string Prefix = "";
        public string Name = "";
        public string URI = "";
        public List<cMyAttribute> Attributes = new List<cMyAttribute>();
        public List<cMyElement> Elements = new List<cMyElement>();

        /// <summary>
        /// Builds the tree recursively, depth first, with every node created by the same doc so it
        /// can be appended; the result is not attached to doc. Attributes are set by name alone, so
        /// a repeated name keeps the last value.
        /// </summary>
        public XmlElement getElement(XmlDocument doc)
        {
            XmlElement e = doc.CreateElement(Prefix, Name, URI);
            foreach (cMyAttribute a in Attributes) e.SetAttribute(a.Name, a.Value);
            foreach (cMyElement child in Elements) e.AppendChild(child.getElement(doc));
            return e;
        }
    }
}
