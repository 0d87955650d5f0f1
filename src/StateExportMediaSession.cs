using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A media session that exports its streams from ExportStartTime to ExportEndTime into data
    /// files of at most MaxDataFileSizeInMBytes each (0 = no limit).
    /// </summary>
    [XmlRoot(ElementName = "ExportMediaSession")]
    public class StateExportMediaSession : StateMediaSession
    {
        private System.DateTime m_exportStartTime = System.DateTime.MinValue;

        private System.DateTime m_exportEndTime = System.DateTime.MaxValue;

        private int m_maxDataFileSizeInMBytes;

        public System.DateTime ExportStartTime
        {
            get { return m_exportStartTime; }
            set { m_exportStartTime = value; }
        }

        public System.DateTime ExportEndTime
        {
            get { return m_exportEndTime; }
            set { m_exportEndTime = value; }
        }

        public int MaxDataFileSizeInMBytes
        {
            get { return m_maxDataFileSizeInMBytes; }
            set { m_maxDataFileSizeInMBytes = value; }
        }
    }
}
