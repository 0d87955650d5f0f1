/*
 * Stores the state of one video input: its main stream, the extra streams created for it, its
 * camera controller, its signal, motion and alarm flags, its picture settings, and its recording
 * and input status. Add, Remove and Contains edit only the list of created streams. The main
 * stream in DataStreamState changes only through its property. XmlSerializer builds the nested
 * stream and controller records from the Stream and CameraController elements.
 */
using Bosch.VideoSDK;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "VideoInput")]
    public class StateVideoInput : IStateOwner
    {
        private int m_index = -1;

        private string m_name = "";

        /// <summary>
        /// Created empty so DataStreamState is not null after construction; deserialization
        /// overwrites it from the Stream element.
        /// </summary>
        private StateDataStream m_dataStreamState = new StateDataStream();

        /// <summary>
        /// The extra streams are kept apart from the main stream, and the array property copies in
        /// and out of this list.
        /// </summary>
        private List<StateDataStream> m_createdDataStreamStates = new List<StateDataStream>();

        private StateCameraController m_cameraControllerState = new StateCameraController();

        private bool m_signalState;

        private bool m_motionState;

        private bool m_alarmState;

        private int m_brightness;

        private int m_contrast;

        private int m_motionDetectorsState;

        private int m_motionDetectorsConfigId;

        private string m_recordingState = "";

        /// <summary>
        /// This is kept as the enum's name in text rather than as the enum itself, so any string
        /// can be stored, and the default reads NotInitialized.
        /// </summary>
        private string m_videoInputState = Bosch.VideoSDK.GCALib.VideoInputStateEnum.NotInitialized.ToString();

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlElement(ElementName = "Stream")]
        public StateDataStream DataStreamState
        {
            get { return m_dataStreamState; }
            set { m_dataStreamState = value; }
        }

        /// <summary>
        /// The getter returns a new array on each call. The setter copies the given array into a
        /// new list, and null clears the list instead of storing null.
        /// </summary>
        [XmlArray(ElementName = "CreatedStreams"), XmlArrayItem(ElementName = "CreatedStream")]
        public StateDataStream[] CreatedDataStreamStates
        {
            get { return m_createdDataStreamStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_createdDataStreamStates.Clear();
                    return;
                }
                m_createdDataStreamStates = new List<StateDataStream>(value);
            }
        }

        [XmlElement(ElementName = "CameraController")]
        public StateCameraController CameraControllerState
        {
            get { return m_cameraControllerState; }
            set { m_cameraControllerState = value; }
        }

        public bool SignalState
        {
            get { return m_signalState; }
            set { m_signalState = value; }
        }

        public bool MotionState
        {
            get { return m_motionState; }
            set { m_motionState = value; }
        }

        public bool AlarmState
        {
            get { return m_alarmState; }
            set { m_alarmState = value; }
        }

        [XmlElement(ElementName = "Brightness_int")]
        public int Brightness
        {
            get { return m_brightness; }
            set { m_brightness = value; }
        }

        [XmlElement(ElementName = "Contrast_int")]
        public int Contrast
        {
            get { return m_contrast; }
            set { m_contrast = value; }
        }

        public int MotionDetectorsState
        {
            get { return m_motionDetectorsState; }
            set { m_motionDetectorsState = value; }
        }

        public int MotionDetectorsConfigId
        {
            get { return m_motionDetectorsConfigId; }
            set { m_motionDetectorsConfigId = value; }
        }

        public string RecordingState
        {
            get { return m_recordingState; }
            set { m_recordingState = value; }
        }

        public string VideoInputState
        {
            get { return m_videoInputState; }
            set { m_videoInputState = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException for objects that are not streams. Duplicates are
        /// allowed, so the same stream can be added twice.
        /// </summary>
        public void Add(object state)
        {
            m_createdDataStreamStates.Add((StateDataStream)state);
        }

        /// <summary>
        /// Removes only the first occurrence, so a stream added twice needs two calls.
        /// </summary>
        public void Remove(object state)
        {
            m_createdDataStreamStates.Remove((StateDataStream)state);
        }

        /// <summary>
        /// StateDataStream does not override Equals, so this finds only the exact object, not a
        /// different stream with matching settings.
        /// </summary>
        public bool Contains(object state)
        {
            return m_createdDataStreamStates.Contains((StateDataStream)state);
        }
    }
}
