/*
 * Wraps a VCA configuration search result. Its configuration is wrapped once, with index -1, at
 * construction, and GetProperties reports the result's start and end times plus that
 * configuration's properties.
 */
using System;

using Bosch.VideoSDK.GCALib;

namespace CompleteCSharpSample
{
	public class VsdkVcaConfigSearchResult
	{
		public VsdkVcaConfigSearchResult(IVcaConfigSearchResult vcaConfigSearchResult)
		{
			m_vcaConfigSearchResult = vcaConfigSearchResult;
			Configuration = new VsdkVcaConfigData("Vca Config Search Result", -1, m_vcaConfigSearchResult.Configuration);
		}

		public void GetProperties(StateVcaConfigSearchResult state)
		{
			try
			{
				state.ConfigStartTime = m_vcaConfigSearchResult.ConfigStartTime.UTC;
				state.ConfigEndTime = m_vcaConfigSearchResult.ConfigEndTime.UTC;
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "Failed to get VCA config search result properties");
			}

			// This runs outside the try, so the configuration is still reported when reading the
			// times fails.
			Configuration.GetProperties(state.VcaConfigDataState);
		}

		private IVcaConfigSearchResult m_vcaConfigSearchResult;
		public VsdkVcaConfigData Configuration;
	}
}
