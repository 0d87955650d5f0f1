/*
 * Records how to reach one device (address, credentials, protocol, timeouts, and how many streams
 * and media sessions to create) together with the state of the device proxies held under it, and
 * turns the whole tree into XML and back. Serialize writes this object with every nested
 * StateDeviceProxy record. Deserialize builds a new instance from such a string, passing the proxy
 * array through the DeviceProxyStates setter. Add, Remove and Contains edit the proxy list one
 * entry at a time without going through the copied array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DeviceConnector")]
    public class StateDeviceConnector : IStateOwner
    {
        private string m_address = "192.168.1.2";

        private string m_protocol = "";

        private string m_progID = "";

        private string m_userName = "";

        private string m_password = "";

        private bool m_connectAsync = true;

        /// <summary>
        /// Timeout in milliseconds; the default of 3000 is three seconds.
        /// </summary>
        private int m_defaultTimeoutMs = 3000;

        private bool m_enablePing = true;

        private int m_numberOfCreatedStreamsPerVideoInput = 4;

        /// <summary>
        /// This is kept as free text even though its element name ends in _intList, and nothing in
        /// this class parses or checks it.
        /// </summary>
        private string m_trackIdentifierFilter = "";

        private int m_numberOfCreatedMediaSessionsPerTrack = 1;

        private int m_numberOfCreatedExportMediaSessionsPerTrack = 1;

        private System.Drawing.Rectangle m_screenRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);

        /// <summary>
        /// This is the single backing store for the proxy states; the array property below copies
        /// in and out of it.
        /// </summary>
        private List<StateDeviceProxy> m_deviceProxyStates = new List<StateDeviceProxy>();

        [XmlElement(ElementName = "Address_string")]
        public string Address
        {
            get { return m_address; }
            set { m_address = value; }
        }

        [XmlElement(ElementName = "Protocol_string")]
        public string Protocol
        {
            get { return m_protocol; }
            set { m_protocol = value; }
        }

        [XmlElement(ElementName = "ProgID_string")]
        public string ProgID
        {
            get { return m_progID; }
            set { m_progID = value; }
        }

        [XmlElement(ElementName = "UserName_string")]
        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        [XmlElement(ElementName = "Password_string")]
        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        [XmlElement(ElementName = "ConnectAsync_bool")]
        public bool ConnectAsync
        {
            get { return m_connectAsync; }
            set { m_connectAsync = value; }
        }

        [XmlElement(ElementName = "DefaultTimeoutMs_int")]
        public int DefaultTimeoutMs
        {
            get { return m_defaultTimeoutMs; }
            set { m_defaultTimeoutMs = value; }
        }

        [XmlElement(ElementName = "EnablePing_bool")]
        public bool EnablePing
        {
            get { return m_enablePing; }
            set { m_enablePing = value; }
        }

        [XmlElement(ElementName = "NumberOfCreatedStreamsPerVideoInput_int")]
        public int NumberOfCreatedStreamsPerVideoInput
        {
            get { return m_numberOfCreatedStreamsPerVideoInput; }
            set { m_numberOfCreatedStreamsPerVideoInput = value; }
        }

        [XmlElement(ElementName = "TrackIdentifierFilter_intList")]
        public string TrackIdentifierFilter
        {
            get { return m_trackIdentifierFilter; }
            set { m_trackIdentifierFilter = value; }
        }

        [XmlElement(ElementName = "NumberOfCreatedMediaSessionsPerTrack_int")]
        public int NumberOfCreatedMediaSessionsPerTrack
        {
            get { return m_numberOfCreatedMediaSessionsPerTrack; }
            set { m_numberOfCreatedMediaSessionsPerTrack = value; }
        }

        [XmlElement(ElementName = "NumberOfCreatedExportMediaSessionsPerTrack_int")]
        public int NumberOfCreatedExportMediaSessionsPerTrack
        {
            get { return m_numberOfCreatedExportMediaSessionsPerTrack; }
            set { m_numberOfCreatedExportMediaSessionsPerTrack = value; }
        }

        public System.Drawing.Rectangle ScreenRectangle
        {
            get { return m_screenRectangle; }
            set { m_screenRectangle = value; }
        }

        public string URL
        {
            get
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder("");

                if (Protocol.Length > 0)
                    s.Append(Protocol + @"://");

                if (UserName.Length > 0)
                {
                    s.Append(UserName);
                    if (Password.Length > 0)
                        s.Append(@":" + Password);
                    s.Append("@");
                }
                s.Append(Address);

                return s.ToString();
            }
        }

        /// <summary>
        /// The getter returns a new array on each read, so writing into that array leaves the list
        /// unchanged, although the elements are the same objects. The setter copies the given array
        /// into a new list, and null empties the current list instead of storing null, so the
        /// getter never fails.
        /// </summary>
        [XmlArray(ElementName = "DeviceProxies"), XmlArrayItem(ElementName = "DeviceProxy")]
        public StateDeviceProxy[] DeviceProxyStates
        {
            get { return m_deviceProxyStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_deviceProxyStates.Clear();
                    return;
                }
                m_deviceProxyStates = new List<StateDeviceProxy>(value);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for any object that is not a StateDeviceProxy. A
        /// null passes the cast and is stored as a null entry.
        /// </summary>
        public void Add(object state)
        {
            m_deviceProxyStates.Add((StateDeviceProxy)state);
        }

        /// <summary>
        /// Only the first matching entry is removed, and an entry that is not in the list is
        /// ignored.
        /// </summary>
        public void Remove(object state)
        {
            m_deviceProxyStates.Remove((StateDeviceProxy)state);
        }

        public bool Contains(object state)
        {
            return m_deviceProxyStates.Contains((StateDeviceProxy)state);
        }

        /// <summary>
        /// The serializer is built for the runtime type, so a subclass is written as that subclass.
        /// Because output goes to a StringWriter, the XML declaration reports UTF-16.
        /// </summary>
        public string Serialize()
        {
            StringWriter result = new StringWriter();

            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(result, this);

            return result.ToString();
        }

        /// <summary>
        /// Expects text like that produced by Serialize, with the root DeviceConnector. A null
        /// string throws when the StringReader is created, and malformed XML makes XmlSerializer
        /// throw InvalidOperationException.
        /// </summary>
        public static StateDeviceConnector Deserialize(string deviceConnectorState)
        {
            StringReader s = new StringReader(deviceConnectorState);
            XmlSerializer x = new XmlSerializer(typeof(StateDeviceConnector));
            return (StateDeviceConnector)x.Deserialize(s);
        }
    }
}
