/*
 * Describes one display configuration: the layout it uses and a list of cameo mappings that says
 * which source index feeds each cameo. The nested StateCameoMapping pairs a cameo index with a
 * source index. The outer class exposes the mappings as an XML array and edits them one at a time
 * through Add, Remove and Contains.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace CompleteCSharpSample
{
    [XmlRoot(ElementName = "DisplayConfiguration")]
    public class StateDisplayConfiguration : IStateOwner
    {
        private int m_index = -1;

        /// <summary>
        /// Backing list for CameoMappingStates; the array property copies in and out of it.
        /// </summary>
        private List<StateDisplayConfiguration.StateCameoMapping> m_cameoMappingStates = new List<StateDisplayConfiguration.StateCameoMapping>();

        private StateDisplayLayout m_displayLayoutState = new StateDisplayLayout();

        private int m_layoutID;

        [XmlRoot(ElementName = "CameoMapping")]
        public class StateCameoMapping
        {
            /// <summary>
            /// -1 marks a mapping that is not yet bound to a cameo.
            /// </summary>
            private int m_cameoIndex = -1;

            private int m_sourceIndex;

            public int CameoIndex
            {
                get { return m_cameoIndex; }
                set { m_cameoIndex = value; }
            }

            [XmlElement(ElementName = "SourceIndex_int")]
            public int SourceIndex
            {
                get { return m_sourceIndex; }
                set { m_sourceIndex = value; }
            }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        /// <summary>
        /// Null clears the list instead of storing null, so the getter always yields an array,
        /// which is a new copy on each read.
        /// </summary>
        [XmlArray(ElementName = "CameoMappings"), XmlArrayItem(ElementName = "CameoMapping")]
        public StateDisplayConfiguration.StateCameoMapping[] CameoMappingStates
        {
            get { return m_cameoMappingStates.ToArray(); }
            set
            {
                if (value == null)
                {
                    m_cameoMappingStates.Clear();
                    return;
                }
                m_cameoMappingStates = new List<StateDisplayConfiguration.StateCameoMapping>(value);
            }
        }

        [XmlElement(ElementName = "Layout")]
        public StateDisplayLayout DisplayLayoutState
        {
            get { return m_displayLayoutState; }
            set { m_displayLayoutState = value; }
        }

        /// <summary>
        /// This sits next to DisplayLayoutState, which carries its own LayoutID, and nothing here
        /// keeps the two equal.
        /// </summary>
        [XmlElement(ElementName = "LayoutID_int")]
        public int LayoutID
        {
            get { return m_layoutID; }
            set { m_layoutID = value; }
        }

        /// <summary>
        /// Throws InvalidCastException for anything that is not a StateCameoMapping; duplicates are
        /// accepted.
        /// </summary>
        public void Add(object state)
        {
            m_cameoMappingStates.Add((StateDisplayConfiguration.StateCameoMapping)state);
        }

        public void Remove(object state)
        {
            m_cameoMappingStates.Remove((StateDisplayConfiguration.StateCameoMapping)state);
        }

        /// <summary>
        /// StateCameoMapping does not override Equals, so this checks for the same object, not for
        /// equal indices.
        /// </summary>
        public bool Contains(object state)
        {
            return m_cameoMappingStates.Contains((StateDisplayConfiguration.StateCameoMapping)state);
        }
    }
}
