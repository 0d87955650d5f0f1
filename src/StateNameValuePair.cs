/*
 * Serializable pair of a name text and a value text; both are empty until set and are written as
 * two child elements.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One named parameter of a camera controller.
    /// </summary>
    [XmlRoot(ElementName = "NameValuePair")]
    public class StateNameValuePair
    {
        private string m_name = "";

        private string m_value = "";

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
