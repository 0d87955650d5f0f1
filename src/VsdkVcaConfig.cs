/*
 * Drives a VCA configuration object through its states for live video or for recorded playback.
 * GoOnline picks the mode and initializes the object. The state-change handler then moves the work
 * forward: the step from uninitialized to offline attaches a plugin by ViProc ID (live) or asks
 * the media database for recorded configuration data. The step from attaching to attached
 * downloads the configuration (live) or applies the recorded data. ApplyConfiguration uploads live
 * changes, or in recorded mode pushes the configuration into every track's VCA histogram search
 * filters. GoOffline unhooks everything and uninitializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bosch.VideoSDK;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;
using Bosch.VideoSDK.MediaDatabase;

namespace CompleteCSharpSample
{
	public partial class VsdkVcaConfig : IVsdkEventReceiver
	{
		public event EventReceivedDelegate EventReceivedEvent;

		/// <summary>
		/// Says where recorded configuration comes from: the database to ask, the track, and the
		/// controller whose current playback time picks the moment.
		/// </summary>
		public class RecordedVcaConfigInfo
		{
			public VsdkMediaDatabase MediaDatabase;
			public int TrackID;
			public VsdkPlaybackController PlaybackController;
		};

		public VsdkVcaConfig(string name, VcaConfig vcaConfig)
		{
			m_name = name;
			m_vcaConfig = vcaConfig;

			Init();
		}

		public VcaConfig GetVcaConfig()
		{
			return m_vcaConfig;
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}

		public void GoOnline(RecordedVcaConfigInfo recordedVcaConfigInfo)
		{
			// Calls made while already on are ignored, so switching between live and recorded
			// requires GoOffline first.
			if (m_vcaOn) return;

			m_vcaOn = true;

			if (recordedVcaConfigInfo == null)
			{
				m_live = true;
				m_recordedVcaConfigInfo = null;
			}
			else
			{
				m_live = false;
				m_recordedVcaConfigInfo = recordedVcaConfigInfo;
				// This subscription lets replies to RequestVcaConfigData reach
				// MediaDatabase_VcaConfigDataAvailableEvent; GoOffline removes it.
				m_recordedVcaConfigInfo.MediaDatabase.VcaConfigDataAvailableEvent += new VsdkMediaDatabase.VcaConfigDataAvailableEventDelegate(MediaDatabase_VcaConfigDataAvailableEvent);
			}

			m_vcaConfig.Initialize();
		}

		public void GoOffline()
		{
			if (!m_vcaOn) return;

			// Uninitialize is called only in these states, plus the raw state value 999, which is
			// compared as an integer.
			if (m_vcaConfig.State == VcaConfigStates.VCS_OFFLINE ||
				m_vcaConfig.State == VcaConfigStates.VCS_ATTACHED ||
				m_vcaConfig.State == VcaConfigStates.VCS_READY ||
				(int)m_vcaConfig.State == 999)
			{
				m_vcaConfig.Uninitialize();
			}

			// In recorded mode, the database handler is removed and both the recorded info and the
			// recorded data are dropped, so a later GoOnline starts fresh.
			if (m_recordedVcaConfigInfo != null)
			{
				m_recordedVcaConfigInfo.MediaDatabase.VcaConfigDataAvailableEvent -= new VsdkMediaDatabase.VcaConfigDataAvailableEventDelegate(MediaDatabase_VcaConfigDataAvailableEvent);
				m_recordedVcaConfigInfo = null;
				m_recordedVcaConfigData = null;
			}
			m_vcaOn = false;
		}

		public void SetState(StateVcaConfig state)
		{
			try
			{
				// DisplayMode is written only when it differs. m_state is stored even if the write
				// fails.
				if (m_vcaConfig.DisplayMode != state.DisplayMode)
					m_vcaConfig.DisplayMode = state.DisplayMode;
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "{0}: Failed to set VCA config state", Name);
			}

			m_state = state;
		}

		public void GetProperties(StateVcaConfig state)
		{
			state.ViProcID = (int)GetViProcID();
			state.DisplayMode = m_vcaConfig.DisplayMode;
			state.State = m_vcaConfig.State;

			if (this.VcaConfigData != null)
			{
				this.VcaConfigData.GetProperties(state.VcaConfigDataState);
			}
		}

		public uint GetViProcID()
		{
			uint viprocId = 0;
			// In live mode the ID is read only while m_viProcSupported is set. The first exception
			// clears that flag, and later calls return 0 without trying again. The read also needs
			// a state ordered at or above VCS_OFFLINE, and not 999.
			if (m_live)
			{
				if (m_viProcSupported)
				{
					try
					{
						if (m_vcaConfig.State >= VcaConfigStates.VCS_OFFLINE && (int)m_vcaConfig.State != 999)
						{
							viprocId = m_vcaConfig.ViprocId;
						}
					}
					catch (Exception ex)
					{
						m_viProcSupported = false;
						Common.CheckException(ex, "{0}: Failed to get VCA config ViProcID property", Name); 
					}
				}
			}
			else
			{
				// In recorded mode the stored data's ID is used only when its buffer holds more
				// than 3 bytes; otherwise the result is 0.
				if (m_recordedVcaConfigData != null && m_recordedVcaConfigData.BufferSize > 3)
				{
					viprocId = m_recordedVcaConfigData.ID;
				}
			}
			return viprocId;
		}

		void MediaDatabase_VcaConfigDataAvailableEvent(object tag, VsdkVcaConfigData vcaConfigData)
		{
			// Replies tagged for another instance are ignored; data from a previous request of
			// this instance is dropped first.
			if (tag != this) return;
			m_recordedVcaConfigData = null;
			if (vcaConfigData != null)
			{
				// The raw data is kept for the later step to attached, which assigns it as
				// Configuration. A nonzero ID attaches the matching plugin now.
				m_recordedVcaConfigData = vcaConfigData.GetVcaConfigData();

				uint viprocId = GetViProcID();
				if (viprocId > 0) AttachVcaPlugin(viprocId);
			}
		}

		private void VcaConfig_StateChanged(VcaConfig eventSource, VcaConfigStates state)
		{
			Common.Log("{0}: Vca config state changed event received: {1}", Name, state.ToString());

			if (m_vcaOn)
			{
				// Transitions are found by comparing with m_currentState, the previous state saved
				// at the end of this handler; the step from uninitialized to offline starts plugin
				// setup.
				if (m_currentState == VcaConfigStates.VCS_UNINITIALIZED && state == VcaConfigStates.VCS_OFFLINE)
				{
					if (m_live)
					{
						uint viprocId = GetViProcID();
						if (viprocId > 0) AttachVcaPlugin(viprocId);
					}
					else
					{
						if (m_recordedVcaConfigInfo != null)
							m_recordedVcaConfigInfo.MediaDatabase.RequestVcaConfigData(this, m_recordedVcaConfigInfo.TrackID, m_recordedVcaConfigInfo.PlaybackController.GetPlaybackTime());
					}
				}
				else if (m_currentState == VcaConfigStates.VCS_ATTACHING && state == VcaConfigStates.VCS_ATTACHED)
				{
					if (m_live)
					{
						GetConfiguration();
					}
					else
					{
						if (m_recordedVcaConfigData != null)
							this.m_vcaConfig.Configuration = m_recordedVcaConfigData;
					}
				}
			}
			else
			{
				// When VCA is off, any event that arrives in an active state uninitializes the
				// object, so it winds down after GoOffline.
				if (this.m_vcaConfig.State == VcaConfigStates.VCS_OFFLINE ||
					this.m_vcaConfig.State == VcaConfigStates.VCS_ATTACHED ||
					this.m_vcaConfig.State == VcaConfigStates.VCS_READY ||
					(int)this.m_vcaConfig.State == 999)
				{
					this.m_vcaConfig.Uninitialize();
				}
			}

			// The state is saved after handling, so the next event sees this one as the previous
			// state.
			m_currentState = state;

			if (EventReceivedEvent != null) EventReceivedEvent.Invoke(this);
		}

		public void AttachVcaPlugin(uint viProcID)
		{
			// Any attached plugin is detached first, so an ID of 0 or uint.MaxValue leaves no
			// plugin attached.
			if (m_vcaPluginAttached)
			{
				DetachVcaPlugin();
			}

			// uint.MaxValue attaches nothing. Instead it requests recorded data, and the reply
			// handler attaches the plugin for the ID found in that data.
			if (viProcID == uint.MaxValue)
			{
				if (m_recordedVcaConfigInfo != null)
					m_recordedVcaConfigInfo.MediaDatabase.RequestVcaConfigData(this, m_recordedVcaConfigInfo.TrackID, m_recordedVcaConfigInfo.PlaybackController.GetPlaybackTime());
			}
			else if (viProcID > 0)
			{
				// The flag is set before the call and cleared if the call throws.
				m_vcaPluginAttached = true;
				try
				{
					// Language code is actually optional as in the Engine view plugins know about the current language
					this.m_vcaConfig.AttachPlugin(viProcID, 0, 2, "en");

				}
				catch (Exception ex)
				{
					m_vcaPluginAttached = false;
					Common.CheckException(ex, "{0}: Failed to attach VCA plugin with viProcID {1}", Name, viProcID); 
				}
			}
		}

		public void DetachVcaPlugin()
		{
			if (!m_vcaPluginAttached)
			{
				return;
			}

			try
			{
				// Detaching reuses AttachPlugin with a zero ID. The flag is cleared even when this
				// call fails.
				this.m_vcaConfig.AttachPlugin(0, 0, 0, "");
			}
			catch (Exception ex)
			{
				Common.CheckException(ex, "{0}: Failed to detach VCA plugin", Name); 
			}
			m_vcaPluginAttached = false;
		}

		public void GetConfiguration()
		{
			// Does nothing unless the object is online, a plugin is attached, and the state is
			// attached or ready.
			if (m_vcaOn && m_vcaPluginAttached)
			{
				if (m_vcaConfig.State == VcaConfigStates.VCS_ATTACHED ||
					m_vcaConfig.State == VcaConfigStates.VCS_READY)
				{
					if (m_live)
						this.m_vcaConfig.DownloadConfiguration();
					else if (m_recordedVcaConfigInfo != null)
						m_recordedVcaConfigInfo.MediaDatabase.RequestVcaConfigData(this, m_recordedVcaConfigInfo.TrackID, m_recordedVcaConfigInfo.PlaybackController.GetPlaybackTime());
				}
			}
		}

		public void ApplyConfiguration()
		{
			if (m_vcaOn && m_vcaPluginAttached)
			{
				if (m_live)
				{
					// A live upload happens only in the ready state; other states are skipped
					// silently.
					if (m_vcaConfig.State == VcaConfigStates.VCS_READY)
					{
						m_vcaConfig.UploadConfiguration();
					}
				}
				else
				{
					// Recorded mode needs the attached state. The current configuration is copied
					// into the filter of every VCA histogram search session of every track, and a
					// filter wrapper with index -1 is created the first time.
					if (m_vcaConfig.State == VcaConfigStates.VCS_ATTACHED && m_recordedVcaConfigInfo != null)
					{
						foreach (VsdkTrack track in m_recordedVcaConfigInfo.MediaDatabase.Tracks)
						{
							foreach (VsdkSearchSession ss in track.SearchSessions)
							{
								if (ss.SearchType == SearchTypeEnum.STE_VCA_HISTOGRAMS)
								{
									if (ss.VcaConfigDataFilter == null)
									{
										ss.VcaConfigDataFilter = new VsdkVcaConfigData("VCA config from search configuration", -1, this.m_vcaConfig.Configuration);
									}
									else
									{
										ss.VcaConfigDataFilter.SetVcaConfigData(this.m_vcaConfig.Configuration);
									}
								}
							}
						}
					}
				}
			}
		}

		private string m_name = "";
		private VcaConfig m_vcaConfig;
		private bool m_live = true;
		private bool m_vcaOn;
		private StateVcaConfig m_state;
		private List<IVsdkEventReceiver> m_eventReceivers = new List<IVsdkEventReceiver>();
		private bool m_vcaPluginAttached;
		private VcaConfigStates m_currentState;
		/// <summary>
		/// Starts true and is cleared for good after the first failed ViprocId read.
		/// </summary>
		private bool m_viProcSupported = true;
		private RecordedVcaConfigInfo m_recordedVcaConfigInfo;
		private VcaConfigData m_recordedVcaConfigData;
		public VsdkVcaConfigData VcaConfigData;
	}
}
