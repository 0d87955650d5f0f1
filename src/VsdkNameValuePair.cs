/*
 * Wraps a single SDK name-value pair. GetName and GetValue return an empty string when a read
 * fails with IgnoreAndFixLater. GetProperties copies both fields into a StateNameValuePair.
 * SetState writes the saved value back only when the saved name equals the pair's current name.
 */
using System;
using System.Windows.Forms;

using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.GCALib;



namespace CompleteCSharpSample
{
    public class VsdkNameValuePair
    {
        private NameValuePair m_nameValuePair;

        public VsdkNameValuePair(NameValuePair nameValuePair)
        {
            m_nameValuePair = nameValuePair;
        }

        public void SetState(StateNameValuePair state)
        {
            // A name mismatch makes this a no-op, and SetValue's boolean result is not passed on.
            if (state.Name == GetName())
            {
                SetValue(state.Value);
            }
        }

        public string GetName()
        {
            try
            {
                return m_nameValuePair.Name;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get name-value pair name") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            return "";
        }

        public string GetValue()
        {
            try
            {
                return m_nameValuePair.Value;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get name-value pair value") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            return "";
        }

        public void GetProperties(StateNameValuePair state)
        {
            try
            {
                // Name is assigned before Value is read, so a failing Value read still leaves the
                // new name in the state.
                state.Name = m_nameValuePair.Name;
                state.Value = m_nameValuePair.Value;
            }
            catch (System.Exception e)
            {
                if (Common.CheckException(e, "Failed to get name-value pair properties") != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        // Return false, if parameter cannot be set due to unsupported function or incorrect ID.
        public bool SetValue(string value)
        {
            try
            {
                m_nameValuePair.Value = value;
            }
            catch (System.Exception e)
            {
                HRESULT hResult = Common.CheckException(e, "Failed to set camera parameter to {0}", value);

                // E_FAIL, E_NOTIMPL and IgnoreAndFixLater give false; any other result calls
                // Common.Abort.
                if (hResult == HRESULT.E_FAIL || hResult == HRESULT.E_NOTIMPL || hResult == HRESULT.IgnoreAndFixLater)
                {
                    return false;
                }
                else
                {
                    Common.Abort();
                }
            }

            return true;
        }
    }
}
