/*
 * Serializable record of one certificate: its position, subject, issuer, serial number and
 * validity window.
 */
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// One certificate of a device.
    /// </summary>
    [XmlRoot(ElementName = "Certificate")]
    public class StateCertificate
    {
        private int m_index = -1;

        private string m_subject = "";

        private string m_issuer = "";

        private string m_serialNumber = "";

        /// <summary>
        /// Both dates are DateTime.MinValue until set, and nothing here checks that ValidFrom comes
        /// before ValidTo.
        /// </summary>
        private System.DateTime m_validFrom;

        private System.DateTime m_validTo;

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public string Subject
        {
            get { return m_subject; }
            set { m_subject = value; }
        }

        public string Issuer
        {
            get { return m_issuer; }
            set { m_issuer = value; }
        }

        public string SerialNumber
        {
            get { return m_serialNumber; }
            set { m_serialNumber = value; }
        }

        public System.DateTime ValidFrom
        {
            get { return m_validFrom; }
            set { m_validFrom = value; }
        }

        public System.DateTime ValidTo
        {
            get { return m_validTo; }
            set { m_validTo = value; }
        }
    }
}
