// Stand-in for Mono.Xml.SecurityParser (Mono's small XML parser): reads XML text into a System.Security.SecurityElement tree, parsing with System.Xml.
using System.Security;
using System.Text;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement root;

        public void LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            root = Convert(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return root;
        }

        /// <summary>Values are stored escaped, as SecurityElement requires; Attribute and Text unescape them.</summary>
        private static SecurityElement Convert(XmlElement e)
        {
            SecurityElement se = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            StringBuilder text = new StringBuilder();
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement) se.AddChild(Convert((XmlElement)n));
                else if (n is XmlText || n is XmlCDataSection) text.Append(n.Value);
            }
            if (text.Length > 0) se.Text = SecurityElement.Escape(text.ToString());
            return se;
        }
    }
}
