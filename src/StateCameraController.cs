/*
 * Holds a camera controller's state as two lists, aux commands and name-value pairs. Each list is
 * serialized as an XML array through a property that copies it on read and on write. Add, Remove
 * and Contains route an object to the matching list by its exact runtime type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CompleteCSharpSample
{
    /// <summary>
    /// The aux commands and parameters of a video input's camera controller.
    /// </summary>
    [XmlRoot(ElementName = "CameraController")]
    public class StateCameraController : IStateOwner
    {
        /// <summary>
        /// The list is never null, because the setters either clear it or replace it with a new
        /// list.
        /// </summary>
        private List<StateAuxCommand> m_auxCommandStates = new List<StateAuxCommand>();

        private List<StateNameValuePair> m_nameValuePairStates = new List<StateNameValuePair>();

        /// <summary>
        /// Returns a copy on read; a null value clears the list.
        /// </summary>
        [XmlArray(ElementName = "AuxCommands"), XmlArrayItem(ElementName = "AuxCommand")]
        public StateAuxCommand[] AuxCommandStates
        {
            // Each read builds a new array, so editing the returned array leaves the list
            // unchanged; make changes through Add or Remove.
            get { return m_auxCommandStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_auxCommandStates.Clear();
                    return;
                }
                // The incoming array is copied, so later edits to that array do not reach this
                // state.
                m_auxCommandStates = new List<StateAuxCommand>(value);
            }
        }

        [XmlArray(ElementName = "NameValuePairs"), XmlArrayItem(ElementName = "NameValuePair")]
        public StateNameValuePair[] NameValuePairStates
        {
            get { return m_nameValuePairStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_nameValuePairStates.Clear();
                    return;
                }
                m_nameValuePairStates = new List<StateNameValuePair>(value);
            }
        }

        /// <summary>
        /// The dispatch is by exact runtime type. An unknown type is dropped silently, and a null
        /// argument throws.
        /// </summary>
        public void Add(object state)
        {
            // This is an exact type comparison, so an instance of a class derived from
            // StateAuxCommand or StateNameValuePair matches neither test.
            if (state.GetType() == typeof(StateAuxCommand))
            {
                m_auxCommandStates.Add((StateAuxCommand)state);
                return;
            }
            if (state.GetType() == typeof(StateNameValuePair))
            {
                m_nameValuePairStates.Add((StateNameValuePair)state);
                return;
            }
        }

        /// <summary>
        /// Removes the first matching item from the chosen list. An unknown type is ignored, and a
        /// null argument throws at GetType.
        /// </summary>
        public void Remove(object state)
        {
            if (state.GetType() == typeof(StateAuxCommand))
            {
                m_auxCommandStates.Remove((StateAuxCommand)state);
                return;
            }
            if (state.GetType() == typeof(StateNameValuePair))
            {
                m_nameValuePairStates.Remove((StateNameValuePair)state);
                return;
            }
        }

        /// <summary>
        /// Returns false for unsupported types instead of throwing.
        /// </summary>
        public bool Contains(object state)
        {
            // A null argument throws here as well, because GetType is called before any type test.
            if (state.GetType() == typeof(StateAuxCommand))
                return m_auxCommandStates.Contains((StateAuxCommand)state);
            if (state.GetType() == typeof(StateNameValuePair))
                return m_nameValuePairStates.Contains((StateNameValuePair)state);
            return false;
        }
    }
}
