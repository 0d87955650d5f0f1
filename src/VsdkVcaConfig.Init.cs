/*
 * Subscribes to the SDK VCA config's state changes. A failure aborts the program unless
 * Common.CheckException answers IgnoreAndFixLater.
 */
using System;

using Bosch.VideoSDK.GCALib;

namespace CompleteCSharpSample
{
	public partial class VsdkVcaConfig : IVsdkEventReceiver
	{
		private void Init()
		{
			// Subscribe to the VCA config's state changes.
			try
			{
				m_vcaConfig.StateChanged += VcaConfig_StateChanged;
			}
			catch (Exception ex)
			{
				if (Common.CheckException(ex, "{0}: Failed to subscribe to VCA config events", Name) != HRESULT.IgnoreAndFixLater)
				{
					Common.Abort();
				}
			}
		}
	}
}
