/*
 * Wraps one DisplayConfiguration of a video output: its layout plus the mapping from each cameo to
 * a source index. The public Init stores the owner names, the output index and this
 * configuration's own index for log messages and state, then builds a VsdkDisplayLayout wrapper.
 * GetProperties first clears the saved cameo mappings, then reads cameos 1 through the layout's
 * CameoCount, and finally records the index and a freshly rebuilt layout. SetState applies a
 * layout chosen by ID from the supported layouts, then the saved cameo mappings, and then rebuilds
 * the layout wrapper so it matches the device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.GCALib;



namespace CompleteCSharpSample
{
    public class VsdkDisplayConfiguration
    {
        public VsdkDisplayLayout Layout;
        /// <summary>
        /// The SDK object that is read and written directly; Layout is only a wrapper rebuilt from
        /// its Layout property.
        /// </summary>
        public DisplayConfiguration Configuration;

        private string m_deviceProxyName = "";
        private string m_videoOutputName = "";
        private int m_videoOutputIndex;
        /// <summary>
        /// Position of this configuration in its parent's map, copied into
        /// StateDisplayConfiguration.Index.
        /// </summary>
        private int m_index;

        public VsdkDisplayConfiguration(Bosch.VideoSDK.Live.DisplayConfiguration displayConfiguration)
        {
            Configuration = displayConfiguration;
        }

        private void Init()
        {
            try
            {
                // A failure marked IgnoreAndFixLater leaves Layout null until a later refresh
                // succeeds.
                InitLayout(Configuration.Layout);
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get display layout") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void Init(string deviceProxyName, string videoOutputName, int videoOutputIndex, int index)
        {
            m_deviceProxyName = deviceProxyName;
            m_videoOutputName = videoOutputName;
            m_videoOutputIndex = videoOutputIndex;
            m_index = index;

            Init();
        }

        private void InitLayout(Bosch.VideoSDK.Live.DisplayLayout layout)
        {
            Layout = new VsdkDisplayLayout(layout);
            Layout.Init(-1); // Index is implicitly given by map index in DisplayConfigurations instead; therefore not set here
        }

        private void SetStateExt()
        {
            try
            {
                InitLayout(Configuration.Layout); // Re-init to refresh
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to refresh display layout") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
        /// <summary>
        /// Runs before the cameos are read, so the array starts empty and SetCameoMapping can
        /// append from cameo 1 upward.
        /// </summary>
        private void GetPropertiesExt(StateDisplayConfiguration state)
        {
            foreach (StateDisplayConfiguration.StateCameoMapping stateCameoMapping in state.CameoMappingStates)
            {
                state.Remove(stateCameoMapping); // Remove all previously saved cameo mappings; they will be available and complete in refreshed state only
            }
        }

        private void GetPropertiesExt2(StateDisplayConfiguration state)
        {
            // Save parent index given by map index in DisplayConfigurations
            state.Index = m_index;

            try
            {
                InitLayout(Configuration.Layout); // Re-init to refresh
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to refresh display layout") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Layout.GetProperties(state.DisplayLayoutState); // Save display layout state
            // Taken from the layout state just filled, so the stored ID matches the layout that
            // was re-read.
            state.LayoutID = state.DisplayLayoutState.LayoutID;
        }

        /// <summary>
        /// Cameo indexes are 1-based and stored at position cameoIndex - 1, with a new entry
        /// appended when that position equals the current length. From an empty array, cameo 1
        /// appends slot 0 and cameo 2 appends slot 1, so calls must come in order 1, 2, 3 with no
        /// gaps, as GetProperties makes them.
        /// </summary>
        private void SetCameoMapping(StateDisplayConfiguration state, int cameoIndex, int sourceIndex)
        {
            if (cameoIndex - 1 == state.CameoMappingStates.Length) // Add new state if index is too large
            {
                state.Add(new StateDisplayConfiguration.StateCameoMapping());
            }

            state.CameoMappingStates[cameoIndex - 1].CameoIndex = cameoIndex;
            state.CameoMappingStates[cameoIndex - 1].SourceIndex = sourceIndex;
        }

        public void SetState(StateDisplayConfiguration state, Dictionary<int, DisplayLayout> supportedDisplayLayouts)
        {
            Bosch.VideoSDK.Live.DisplayLayout displayLayout;
            // The layout is set before the cameo mappings, because a layout change may reset them.
            // A layout ID missing from the supported layouts is only logged and the current layout
            // stays in place.
            if (supportedDisplayLayouts.TryGetValue(state.LayoutID, out displayLayout)) // Set layout
            {
                try
                {
                    Configuration.Layout = displayLayout;
                }
                catch (System.Exception e)
                {
                    if (Common.CheckException(e, "{0} > {1}: Failed to set display layout at video output {2}", m_deviceProxyName, m_videoOutputName, m_videoOutputIndex) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }
            }
            else
            {
                Common.Log("Error: {0} > {1}: Video output {2} display configuration layout change not possible because a layout with ID {3} is not available", m_deviceProxyName, m_videoOutputName, m_videoOutputIndex, state.LayoutID);
            }

            // One try covers the whole loop, so the first failing mapping stops every later
            // mapping from being applied.
            try
            {
                foreach (StateDisplayConfiguration.StateCameoMapping stateCameoMapping in state.CameoMappingStates) // Set cameo mappings
                {
                    Configuration.set_CameoMapping((short)stateCameoMapping.CameoIndex, (short)stateCameoMapping.SourceIndex);
                }
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0} > {1}: Failed to set cameo mappings at video output {2}", m_deviceProxyName, m_videoOutputName, m_videoOutputIndex) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // The wrapper is rebuilt after both changes so it reflects the layout now in effect.
            SetStateExt();
        }

        public void GetProperties(StateDisplayConfiguration state)
        {
            GetPropertiesExt(state);

            try
            {
                // Cameo numbering runs from 1 to CameoCount inclusive, matching SetCameoMapping's
                // 1-based slots; CameoCount is read again on each loop check.
                for (int i = 1; i <= Configuration.Layout.CameoCount; ++i)
                {
                    int sourceIndex = Configuration.get_CameoMapping((short)i); // Get source index (video input index) of cameo mappings
                    SetCameoMapping(state, i, sourceIndex); // Save cameo mappings
                }
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "{0} > {1}: Failed to get cameo mappings from video output {2}", m_deviceProxyName, m_videoOutputName, m_videoOutputIndex) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Runs last, so the index and layout are still recorded after an ignored failure while
            // reading the mappings.
            GetPropertiesExt2(state);
        }
    }
}
