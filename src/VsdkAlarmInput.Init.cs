/*
 * Attaches one alarm input wrapper to the SDK object's StateChanged event and detaches it again,
 * with Init expected to run before Cleanup. Each failure goes through Common.CheckException, whose
 * answer decides whether the program goes on or aborts.
 */
using System;

using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    public partial class VsdkAlarmInput : IVsdkEventReceiver
    {
        private void Init()
        {
            // Subscribe to the alarm input's state changes.
            try
            {
                m_alarmInput.StateChanged += AlarmInput_StateChanged;
            }
            catch (Exception ex)
            {
                // Only IgnoreAndFixLater lets the wrapper continue without the subscription; every
                // other answer aborts.
                if (Common.CheckException(ex, "{0} > {1}: Failed to subscribe to alarm input events", m_deviceProxyName, m_alarmInputName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        public void Cleanup()
        {
            // Unsubscribe what Init subscribed.
            try
            {
                // Must name the same handler method as Init, so that the removal matches the
                // delegate that was added.
                m_alarmInput.StateChanged -= AlarmInput_StateChanged;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to unsubscribe from alarm input events", m_deviceProxyName, m_alarmInputName) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
