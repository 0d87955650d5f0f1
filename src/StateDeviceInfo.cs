/*
 * Describes one device (identity, addresses, capabilities, certificates and version data) as an
 * XML-serializable record. The DeviceType setter turns a device-type enum name into a hex value
 * followed by every enum name with that value. It leaves already-converted text alone, so a value
 * survives being saved and reloaded. Add, Remove and Contains act only on the certificate list and
 * ignore objects of other types. Serialize writes the record as XML under the DeviceInfo root.
 */
using Bosch.VideoSDK;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Device = Bosch.VideoSDK.Device;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DeviceInfo")]
    public class StateDeviceInfo
    {
        private string m_url = "";

        private string m_name = "";

        private string m_progID = "";

        private string m_deviceType = "";

        private Device.DeviceSubtypeEnum m_deviceSubType;

        private string m_ipAddress = "";

        private string m_macAddress = "";

        private string m_description = "";

        private bool m_audio;

        private List<string> m_allURLs = new List<string>();

        /// <summary>
        /// This stays the empty GUID until an identifier is assigned.
        /// </summary>
        private System.Guid m_id = System.Guid.Empty;

        private OptionalBool m_ipCamera = OptionalBool.Unknown;

        private OptionalBool m_ptz = OptionalBool.Unknown;

        private List<StateCertificate> m_certificates = new List<StateCertificate>();

        private string m_softwareVersion = "";

        private int m_variantID;

        private string m_networkScanResponseDetails = "";

        public string URL
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string ProgID
        {
            get { return m_progID; }
            set { m_progID = value; }
        }

        public string DeviceType
        {
            get { return m_deviceType; }
            set
            {
                // Null, empty and any text starting with '0' are stored as given. The last case
                // covers what the conversion below produces, so setting an already stored value
                // again, as deserialization does, leaves it unchanged.
                if (string.IsNullOrEmpty(value) || value[0] == '0' /* does not contain device enums */)
                {
                    m_deviceType = value;
                    return;
                }

                // The value falls back to 0 when no member name matches exactly, and the
                // comparison is case-sensitive.
                Device.DeviceTypeEnum deviceTypeEnum = (Device.DeviceTypeEnum)0;
                foreach (Device.DeviceTypeEnum e in Enum.GetValues(typeof(Device.DeviceTypeEnum)))
                {
                    if (e.ToString() == value)
                    {
                        deviceTypeEnum = e;
                        break;
                    }
                }

                // Writes the numeric value in upper-case hex, then appends each enum name that has
                // the same value, which covers aliases. If a member named Cam had the value 26,
                // setting Cam would give 0x1A, Cam. An unknown name gives 0x0 followed by the
                // names of any members equal to 0.
                m_deviceType = $"0x{(uint)deviceTypeEnum:X}";
                foreach (string s in Enum.GetNames(typeof(Device.DeviceTypeEnum)))
                {
                    if ((Device.DeviceTypeEnum)Enum.Parse(typeof(Device.DeviceTypeEnum), s) == deviceTypeEnum)
                        m_deviceType += $", {s}";
                }
            }
        }

        public Device.DeviceSubtypeEnum DeviceSubType
        {
            get { return m_deviceSubType; }
            set { m_deviceSubType = value; }
        }

        public string IPAddress
        {
            get { return m_ipAddress; }
            set { m_ipAddress = value; }
        }

        public string MacAddress
        {
            get { return m_macAddress; }
            set { m_macAddress = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public bool Audio
        {
            get { return m_audio; }
            set { m_audio = value; }
        }

        /// <summary>
        /// The getter returns a fresh array copy, and the setter copies the given array into a new
        /// list. Null clears the list instead of storing null.
        /// </summary>
        [XmlArray(ElementName = "AllURLs"), XmlArrayItem(ElementName = "URL")]
        public string[] AllURLs
        {
            get { return m_allURLs.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_allURLs.Clear();
                    return;
                }
                m_allURLs = new List<string>(value);
            }
        }

        public System.Guid ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public OptionalBool IPCamera
        {
            get { return m_ipCamera; }
            set { m_ipCamera = value; }
        }

        public OptionalBool PTZ
        {
            get { return m_ptz; }
            set { m_ptz = value; }
        }

        /// <summary>
        /// Same copy-in, copy-out rule as AllURLs. Add and Remove below change this list directly.
        /// </summary>
        [XmlArray(ElementName = "Certificates"), XmlArrayItem(ElementName = "Certificate")]
        public StateCertificate[] Certificates
        {
            get { return m_certificates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_certificates.Clear();
                    return;
                }
                m_certificates = new List<StateCertificate>(value);
            }
        }

        public string SoftwareVersion
        {
            get { return m_softwareVersion; }
            set { m_softwareVersion = value; }
        }

        public int VariantID
        {
            get { return m_variantID; }
            set { m_variantID = value; }
        }

        public string NetworkScanResponseDetails
        {
            get { return m_networkScanResponseDetails; }
            set { m_networkScanResponseDetails = value; }
        }

        /// <summary>
        /// Matches on the exact runtime type, so other types, including subclasses, are ignored
        /// without error. A null state throws NullReferenceException at GetType.
        /// </summary>
        public void Add(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateCertificate))
            {
                m_certificates.Add((CompleteCSharpSample.StateCertificate)state);
                return;
            }
        }

        /// <summary>
        /// Removes the first equal certificate; objects of other types and entries that are not
        /// present are ignored.
        /// </summary>
        public void Remove(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateCertificate))
            {
                m_certificates.Remove((CompleteCSharpSample.StateCertificate)state);
                return;
            }
        }

        /// <summary>
        /// Returns false for any type other than StateCertificate.
        /// </summary>
        public bool Contains(object state)
        {
            if (state.GetType() == typeof(CompleteCSharpSample.StateCertificate))
                return m_certificates.Contains((CompleteCSharpSample.StateCertificate)state);
            return false;
        }

        public string Serialize()
        {
            StringWriter result = new StringWriter();

            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(result, this);

            return result.ToString();
        }
    }
}
