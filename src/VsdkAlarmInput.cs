/*
 * Wraps one alarm input of a device: it reads the input's name once at Init for log messages,
 * relays state changes to EventReceivedEvent listeners, and copies state to and from
 * StateAlarmInput objects. Device failures are classified by Common.CheckException. Only the
 * listed result codes are tolerated, and any other code calls Common.Abort.
 */
using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.WindowControl;
using Bosch.VideoSDK.Live;
using System;

namespace CompleteCSharpSample
{
    public partial class VsdkAlarmInput : IVsdkEventReceiver
    {
        private string         m_deviceProxyName   = "";
        private string         m_alarmInputName    = "";
        private int            m_index             = 0;
        private AlarmInput     m_alarmInput        = null;

        public VsdkAlarmInput(AlarmInput alarmInput)
        {
            m_alarmInput      = alarmInput;
        }

        /// <summary>
        /// Stores the identifiers before reading the name, so log lines carry the proxy name even
        /// if that read fails; m_alarmInputName then stays empty. Ends by calling the parameterless
        /// Init overload of this partial class.
        /// </summary>
        public void Init(string deviceProxyName, int index)
        {
            m_deviceProxyName = deviceProxyName;
            m_index           = index;

            try
            {
                m_alarmInputName = m_alarmInput.Name;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to get alarm input name", m_deviceProxyName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            Init();
        }

        public event EventReceivedDelegate EventReceivedEvent;

        private void AlarmInput_StateChanged(AlarmInput eventSource, bool state)
        {
            // Every exception from the handler is caught and turned into an abort prompt, so none
            // propagates to whoever raised the event.
            try
            {
                HandleStateChanged(state);
            }
            catch (Exception ex)
            {
                Common.AskForAbort("{0} > {1}: Error in StateChanged event handler: {2}", m_deviceProxyName, m_alarmInputName, ex.Message);
            }
        }

        private void HandleStateChanged(bool state)
        {
            Common.Log("{0} > {1}: Alarm input {2} state changed event received: {3}", m_deviceProxyName, m_alarmInputName, m_index, state);

            // Listeners get only this wrapper as sender, not the new state, so they must call
            // GetProperties to read it.
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(this);
            }
        }

        public void SetState(StateAlarmInput state)
        {
            try
            {
                // Writes only when the input is controllable and differs from the request, so
                // repeating the same state makes no SetState call on the device.
                if (m_alarmInput.IsControllable && (m_alarmInput.GetState() != state.State))
                {
                    m_alarmInput.SetState(state.State);
                }
            }
            catch (Exception ex)
            {
                HRESULT h = Common.CheckException(ex, "{0} > {1}: Failed to set state of alarm input {2}", m_deviceProxyName, m_alarmInputName, m_index);
                // E_FAIL and IgnoreAndFixLater are tolerated here, wider than in Init and
                // GetProperties, which accept only IgnoreAndFixLater.
                if (h != HRESULT.E_FAIL && h != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        private void GetPropertiesExt(StateAlarmInput state)
        {
            state.Index = m_index;
        }

        public void GetProperties(StateAlarmInput state)
        {
            try
            {
                state.Name           = m_alarmInput.Name;
                state.State          = m_alarmInput.GetState();
                state.IsControllable = m_alarmInput.IsControllable;
            }
            catch (Exception ex)
            {
                 if (Common.CheckException(ex, "{0} > {1}: Failed to get properties of alarm input {2}", m_deviceProxyName, m_alarmInputName, m_index) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
            // Runs after the try block, so Index is filled in even when the device reads failed.
            GetPropertiesExt(state);
        }
    }
}
