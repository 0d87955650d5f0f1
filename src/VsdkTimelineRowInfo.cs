/*
 * Wraps a media-database timeline row and builds a text strip with one character per AddCell call;
 * GetProperties copies that strip into a state object along with the row's track ID and event
 * type.
 */
using System;
using System.Linq;
using System.Text;

using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
	public class VsdkTimelineRowInfo   // Wrapper class around TimelineRowInfo
	{
		public VsdkTimelineRowInfo(TimelineRowInfo timelineRowInfo)
		{
			m_timelineRowInfo = timelineRowInfo;
		}

		public void AddCell(bool state)
		{
			// A true cell appends 'X' and a false one '-', so calls with true, false, true give
			// "X-X".
			if (state)
				m_cells.Append('X');
			else
				m_cells.Append('-');
		}

		public void GetProperties(StateTimelineRowInfo state)
		{
			// TimelineRowInfo properties
			try
			{
				state.TrackID = m_timelineRowInfo.TrackID;
				state.EventType = m_timelineRowInfo.EventType;
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "Failed to get timeline row properties");
			}
			// This runs outside the try, so the cell strip is still reported when reading the
			// row's properties fails.
			state.Cells = m_cells.ToString();
		}

		private TimelineRowInfo m_timelineRowInfo;
		private StringBuilder m_cells = new StringBuilder();
	}
}
