using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Bosch.VideoSDK;
using System.Windows.Forms;
using Bosch.VideoSDK.Device;

// This class is a generic class and can be used for any SDK sample application.

// The purpose of this class is to create a common definition for configuration data
// that can be serialized / deserialized to / from file.
// 
// Typically the application will use the following abstraction layers:
// 
//      1. View Layer - windows forms for the GUI that are must be instantiated
//                      and also must close gracefully when closed.
//                      
//      2. Domain Layer - wraps all the SDK COM objects in Vsdk* objects.
//                      This enables the 3rd party application code to be developed in
//                      the managed .net environment where COM is not available for free
//                      garbage collection and exception handling.
//                      This completely 'abstracts' the SDK from the application.
//                      The 3rd party application codes is dependent on the interfaces only
//                      not the DLLs.
//          
//      3. State Layer - this forms the common definition 'State???' classes that are used to
//                      represent the configuration state of each Vsdk* object in the domain layer.
//                      The xml serialization helps to generate an xml text file for the configuration. 
//                      A GUID is used to link the state layer definition (used in application code) to their
//                      corresponding SDK COM objects that are used in the domain layer.

namespace CompleteCSharpSample
{
    /// <summary>
    /// XML root for one video output's saved configuration; the collections below serialize as
    /// wrapped arrays so the file round-trips through XmlSerializer.
    /// </summary>
    [XmlRoot(ElementName = "VideoOutput")]
    public class StateVideoOutput : IStateOwner
    {
        /// <summary>
        /// -1 means no index has been assigned yet.
        /// </summary>
        private int m_index = -1;
        public int Index { get { return m_index; } set { m_index = value; } }

        private string m_name = "";
        public string Name { get { return m_name; } set { m_name = value; } }

        private StateDisplayConfiguration m_displayConfigurationState = new StateDisplayConfiguration();
        [XmlElement(ElementName = "DisplayConfiguration")]
        public StateDisplayConfiguration DisplayConfigurationState { get { return m_displayConfigurationState; } set { m_displayConfigurationState = value; } }

        /// <summary>
        /// Exposed as an array so XmlSerializer calls the setter with the whole list on load; the
        /// getter returns a copy, so changes to the returned array never reach this object.
        /// </summary>
        private List<StateDisplayLayout> m_supportedDisplayLayoutStates = new List<StateDisplayLayout>();
        [XmlArray(ElementName = "SupportedLayouts")]
        [XmlArrayItem(ElementName = "SupportedLayout")]
        public StateDisplayLayout[] SupportedDisplayLayoutStates
        {
            get
            {
                return m_supportedDisplayLayoutStates.ToArray();
            }
            set
            {
                // A null array, as after deserializing an absent element, leaves an empty list
                // instead of a null field.
                if(value == null)
                {
                    m_supportedDisplayLayoutStates.Clear();
                    return;
                }
                // Copies the incoming array, so later edits to the caller's array do not change
                // this object.
                m_supportedDisplayLayoutStates = new List<StateDisplayLayout>(value);
            }
        }

        /// <summary>
        /// Same copy-in, copy-out rule as the supported layouts above.
        /// </summary>
        private List<StateVideoOutputChannel> m_videoOutputChannelStates = new List<StateVideoOutputChannel>();
        [XmlArray(ElementName = "VideoOutputChannels")]
        [XmlArrayItem(ElementName = "VideoOutputChannel")]
        public StateVideoOutputChannel[] VideoOutputChannelStates
        {
            get
            {
                return m_videoOutputChannelStates.ToArray();
            }
            set
            {
                if (value == null)
                {
                    m_videoOutputChannelStates.Clear();
                    return;
                }
                m_videoOutputChannelStates = new List<StateVideoOutputChannel>(value);
            }
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of either state type, or any other
        /// type, is silently ignored. A null state throws on GetType.
        /// </summary>
        public void Add(object state)
        {
            Type type = state.GetType();
            if (type == typeof(StateDisplayLayout))
            {
                m_supportedDisplayLayoutStates.Add((StateDisplayLayout)state);
            }
            else if (type == typeof(StateVideoOutputChannel))
            {
                m_videoOutputChannelStates.Add((StateVideoOutputChannel)state);
            }
        }

        /// <summary>
        /// Removes only the first equal entry; an object not held here is ignored.
        /// </summary>
        public void Remove(object state)
        {
            Type type = state.GetType();
            if (type == typeof(StateDisplayLayout))
            {
                m_supportedDisplayLayoutStates.Remove((StateDisplayLayout)state);
            }
            else if (type == typeof(StateVideoOutputChannel))
            {
                m_videoOutputChannelStates.Remove((StateVideoOutputChannel)state);
            }
        }

        /// <summary>
        /// Returns false for any type other than the two held collections.
        /// </summary>
        public bool Contains(object state)
        {
            Type type = state.GetType();
            if (type == typeof(StateDisplayLayout))
            {
                return m_supportedDisplayLayoutStates.Contains((StateDisplayLayout)state);
            }
            if (type == typeof(StateVideoOutputChannel))
            {
                return m_videoOutputChannelStates.Contains((StateVideoOutputChannel)state);
            }
            return false;
        }
    }
}
