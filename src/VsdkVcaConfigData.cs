/*
 * Keeps a VCA configuration data object under a name and index, and copies its properties into a
 * state object, with the Buffer and FirstTag bytes written as uppercase hex. SetVcaConfigData
 * swaps the wrapped object, so a search session filter can be updated in place.
 */
using System;
using System.Linq;
using System.Text;

using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
	/// <summary>
	/// This class is a wrapper around VcaConfigData.
	/// </summary>
	public class VsdkVcaConfigData 
	{
		public VsdkVcaConfigData(string name, int index, VcaConfigData vcaConfigData)
		{
			m_name = name;
			m_index = index;
			this.m_vcaConfigData = vcaConfigData;
		}

		public VcaConfigData GetVcaConfigData()
		{
			return m_vcaConfigData;
		}

		public void SetVcaConfigData(VcaConfigData vcaConfigData)
		{
			m_vcaConfigData = vcaConfigData;
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public void SetState(StateDataStream state)
		{
			m_state = state;
		}

		public void GetProperties(StateVcaConfigData state)
		{
			// Index is set before the try, so it is reported even when reading the data fails. A
			// failure partway through leaves the later fields unchanged.
			state.Index = m_index;
			try
			{
				StringBuilder bufferHex = new StringBuilder();
				// Buffer property
				foreach (byte by in this.m_vcaConfigData.Buffer)
				{
					// Each byte becomes two uppercase hex digits, so bytes 0x0A and 0xFF give
					// "0AFF".
					bufferHex.Append(by.ToString("X2"));
				}
				state.Buffer = bufferHex.ToString();
				state.BufferSize = this.m_vcaConfigData.BufferSize;
				StringBuilder firstTagHex = new StringBuilder();
				foreach (byte by in this.m_vcaConfigData.FirstTag)
				{
					firstTagHex.Append(by.ToString("X2"));
				}
				state.FirstTag = firstTagHex.ToString();
				state.ID = (int)this.m_vcaConfigData.ID;
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "{0}: Failed to get VCA config data properties", Name);
			}
		}

		private string m_name = "";
		private int m_index;
		private VcaConfigData m_vcaConfigData;
		private StateDataStream m_state;
	}
}
