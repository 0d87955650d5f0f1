/*
 * Wraps one auxiliary command of a device under a fixed index, exposing its code and description
 * and switching it on or off. Activate and Deactivate report the failures E_FAIL, E_NOTIMPL and
 * IgnoreAndFixLater as false, and call Common.Abort for any other classified error.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.WindowControl;
using Bosch.VideoSDK.Live;
using System;

namespace CompleteCSharpSample
{
    public class VsdkAuxCommand
    {
        private AuxCommand m_auxCommand = null;
        private int        m_index      = -1;

        public VsdkAuxCommand(int index, AuxCommand auxCommand)
        {
            m_index      = index;
            m_auxCommand = auxCommand;
        }

        public void GetProperties(StateAuxCommand state)
        {
            // Set before the try, so the index is reported even when reading the code and
            // description fails.
            state.Index = m_index;

            try
            {
                state.Code        = m_auxCommand.Code;
                state.Description = m_auxCommand.Description;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Failed to get aux command code and description") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public int Code
        { 
            // Reads the device directly, with no exception handling, unlike GetProperties.
            get
            {
                return m_auxCommand.Code;
            }
        }

        /// <summary>
        /// Returns false only for the three tolerated result codes; otherwise the result is true
        /// once Activate(true) has been sent.
        /// </summary>
        public bool Activate()
        {
            try
            {
                m_auxCommand.Activate(true);
            }
            catch (Exception ex)
            {
                HRESULT h = Common.CheckException(ex, "Failed to activate aux command {0} ({1})", m_auxCommand.Code, m_auxCommand.Description);
                if (h == HRESULT.E_FAIL || h == HRESULT.E_NOTIMPL || h == HRESULT.IgnoreAndFixLater)
                {
                    return false;
                }
                Common.Abort();
            }
            return true;
        }

        /// <summary>
        /// Shares the same tolerated code list as Activate but sends false, so both lists must be
        /// changed together.
        /// </summary>
        public bool Deactivate()
        {
            try
            {
                m_auxCommand.Activate(false);
            }
            catch (Exception ex)
            {
                HRESULT h = Common.CheckException(ex, "Failed to deactivate aux command {0} ({1})", m_auxCommand.Code, m_auxCommand.Description);
                if (h == HRESULT.E_FAIL || h == HRESULT.E_NOTIMPL || h == HRESULT.IgnoreAndFixLater)
                {
                    return false;
                }
                Common.Abort();
            }
            return true;
        }
    }
}
