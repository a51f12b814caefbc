using System;
using System.Xml;

namespace UtilityCommon
{
    /// <summary>
    /// Element and attribute helpers for the catalog and products list files. A parameter list is
    /// a ParamList element and each entry a Param element, both found by their name attribute.
    /// </summary>
    public static class XmlHelper
    {
        private const string PARAMLIST_NODE = "ParamList";
        private const string PARAM_NODE = "Param";
        private const string NAME_ATTRIBUTE = "name";
        private const string VALUE_ATTRIBUTE = "value";

        public static XmlNode CreateSubNode(XmlNode parent, string name)
        {
            XmlDocument doc = parent is XmlDocument ? (XmlDocument)parent : parent.OwnerDocument;
            return parent.AppendChild(doc.CreateElement(name));
        }

        /// <summary>
        /// Sets the attribute, adding it if missing; with bOnlyIfMissing an existing value is kept.
        /// A null node or value is ignored, so an attribute read back as missing is written as
        /// missing.
        /// </summary>
        public static void UpdateAttribute(XmlNode node, string name, string value, bool bOnlyIfMissing = false)
        {
            if (node == null || value == null)
            {
                return;
            }
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                attribute = node.OwnerDocument.CreateAttribute(name);
                node.Attributes.Append(attribute);
            }
            else if (bOnlyIfMissing)
            {
                return;
            }
            attribute.Value = value;
        }

        /// <summary>
        /// The attribute's value; a missing attribute gives null, or throws with bThrowIfMissing.
        /// </summary>
        public static string GetAttribute(XmlNode node, string name, bool bThrowIfMissing)
        {
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null && bThrowIfMissing)
            {
                throw new Exception(string.Format("Attribute '{0}' not found in '{1}'. ", name, node.Name));
            }
            return attribute?.Value;
        }

        public static string GetAttributeOrDefault(XmlNode node, string name, string defaultValue)
        {
            return GetAttribute(node, name, false) ?? defaultValue;
        }

        public static bool GetAttributeOrDefault(XmlNode node, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetAttribute(node, name, false), out value) ? value : defaultValue;
        }

        /// <summary>
        /// The named ParamList under the parent, created when missing; null on failure.
        /// </summary>
        public static XmlNode UpdateParamList(XmlNode parent, string name)
        {
            try
            {
                return FindOrCreate(parent, PARAMLIST_NODE, name, true);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the value of the named Param in the list, so a name is never listed twice. A
        /// missing Param is added when bAddIfMissing is set, else null is returned.
        /// </summary>
        public static XmlNode UpdateParam(XmlNode list, string name, string value, bool bAddIfMissing)
        {
            XmlNode param = FindOrCreate(list, PARAM_NODE, name, bAddIfMissing);
            UpdateAttribute(param, VALUE_ATTRIBUTE, value);
            return param;
        }

        private static XmlNode FindOrCreate(XmlNode parent, string element, string name, bool bCreate)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.Name == element && GetAttribute(child, NAME_ATTRIBUTE, false) == name)
                {
                    return child;
                }
            }
            if (!bCreate)
            {
                return null;
            }
            XmlNode node = CreateSubNode(parent, element);
            UpdateAttribute(node, NAME_ATTRIBUTE, name);
            return node;
        }
    }
}
