/*
 * Wraps a DisplayLayout and copies its cameo count, description and layout ID into a
 * StateDisplayLayout, together with the index given through Init.
 */
using System;
using System.Windows.Forms;

using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.GCALib;



namespace CompleteCSharpSample
{
    public class VsdkDisplayLayout
    {
        private Bosch.VideoSDK.Live.DisplayLayout m_displayLayout;
        private int m_index;

        public VsdkDisplayLayout(Bosch.VideoSDK.Live.DisplayLayout displayLayout)
        {
            m_displayLayout = displayLayout;
        }

        public void Init(int index)
        {
            m_index = index;
        }

        private void GetPropertiesExt(StateDisplayLayout state)
        {
            state.Index = m_index; // This is -1 if index is not applicable because index is implicitly given by map index
        }

        public void GetProperties(StateDisplayLayout state)
        {
            // All three reads share one try, so a failure leaves the remaining fields unchanged;
            // Index is written after the try.
            try
            {
                state.CameoCount = m_displayLayout.CameoCount;
                state.Description = m_displayLayout.Description;
                state.LayoutID = m_displayLayout.LayoutID;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get display layout properties") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            GetPropertiesExt(state);
        }
    }
}
