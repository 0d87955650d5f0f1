/*
 * Builds and keeps the wrappers for one SDK video input, and moves its settings between the device
 * and a StateVideoInput. Init reads the name and wraps the main stream as number 0. It then
 * creates the requested extra streams, numbered from 1, and collects the camera controller's aux
 * commands and parameters. Every stream wrapper's EventReceivedEvent goes through one private
 * handler to this object's own event. GetProperties fills a state and grows its arrays so that
 * each wrapper has an entry; SetState writes such a state back by position. Each SDK call has its
 * own try block, so a failure answered with IgnoreAndFixLater leaves only that part empty and Init
 * goes on.
 */
using System;
using System.Collections.Generic;

using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK.Live;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one SDK video input: its main stream, the streams created on it, and its camera
    /// controller's aux commands and parameters; forwards its streams' events.
    /// </summary>
    public class VsdkVideoInput : IVsdkEventReceiver
    {
        /// <summary>
        /// Set by Init. Its Name starts every error message, so even the catch blocks of SetState
        /// and GetProperties depend on Init having run.
        /// </summary>
        private VsdkDeviceProxy m_vsdkDeviceProxy;
        /// <summary>
        /// Shown in Name and copied to state.Index by GetPropertiesExt.
        /// </summary>
        private int m_index;
        private VideoInput m_videoInput;
        /// <summary>
        /// Stays empty when reading the name fails, so Name then reads, for example, "Video Input 2
        /// ()".
        /// </summary>
        private string m_videoInputName = "";
        /// <summary>
        /// Wrapper of the main stream, number 0. It exists after Init even when its SDK stream is
        /// null.
        /// </summary>
        public VsdkDataStream DataStream;
        /// <summary>
        /// Holds only streams that were actually created, numbered 1, 2, … in list order.
        /// </summary>
        public List<VsdkDataStream> CreatedDataStreams = new List<VsdkDataStream>();
        /// <summary>
        /// Numbered from 1 in the camera controller's order.
        /// </summary>
        public List<VsdkAuxCommand> AuxCommands = new List<VsdkAuxCommand>();
        /// <summary>
        /// Kept in the controller's order, which is the order SetState uses to match them with
        /// state entries.
        /// </summary>
        public List<VsdkNameValuePair> NameValuePairs = new List<VsdkNameValuePair>();

        /// <summary>
        /// Only keeps the SDK object; nothing is read from the device until Init.
        /// </summary>
        public VsdkVideoInput(VideoInput videoInput)
        {
            m_videoInput = videoInput;
        }

        /// <summary>
        /// Raised with whatever receiver one of this input's stream wrappers passes on.
        /// </summary>
        public event EventReceivedDelegate EventReceivedEvent;

        /// <summary>
        /// Built on every call. Index 1 and name "Cam" give "Video Input 1 (Cam)"; before Init the
        /// result is "Video Input 0 ()".
        /// </summary>
        public string Name
        {
            get
            {
                return string.Format("Video Input {0} ({1})",
                    m_index,
                    m_videoInputName);
            }
        }

        /// <summary>
        /// Init must run before Name, the streams or the state methods are used. A stream that
        /// cannot be created is left out, so CreatedDataStreams may hold fewer than asked for.
        /// </summary>
        public void Init(VsdkDeviceProxy vsdkDeviceProxy, int index, int numCreatedStreams)
        {
            m_vsdkDeviceProxy = vsdkDeviceProxy;
            m_index = index;

            try
            {
                m_videoInputName = m_videoInput.Name;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0}: Failed to get video input name", m_vsdkDeviceProxy.Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Main stream; it is wrapped even when it cannot be read, like an audio input's.
            Bosch.VideoSDK.DataStream dataStream = null;
            try
            {
                // On failure dataStream stays null, but it is still wrapped, so DataStream is
                // never null after Init.
                dataStream = m_videoInput.Stream;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get stream", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            DataStream = new VsdkDataStream(m_vsdkDeviceProxy, Name, 0, null, false, true, 0, dataStream);
            DataStream.EventReceivedEvent += DataStream_EventReceivedEvent;

            // Created streams, numbered from 1.
            for (int i = 0; i < numCreatedStreams; i++)
            {
                Bosch.VideoSDK.DataStream createdStream = null;
                try
                {
                    // Each pass asks the SDK for one more stream on this input.
                    createdStream = m_videoInput.CreateStream();
                }
                catch (Exception ex)
                {
                    if (Common.CheckException(ex, "{0} > {1}: Failed to create stream", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                    {
                        Common.Abort();
                    }
                }

                if (createdStream != null)
                {
                    // Numbering by CreatedDataStreams.Count + 1 rather than i + 1 keeps the
                    // numbers without gaps. If the second of three creations fails, the two
                    // created streams are numbered 1 and 2.
                    VsdkDataStream createdDataStream = new VsdkDataStream(m_vsdkDeviceProxy, Name, CreatedDataStreams.Count + 1, null, false, true, 0, createdStream);
                    createdDataStream.EventReceivedEvent += DataStream_EventReceivedEvent;
                    CreatedDataStreams.Add(createdDataStream);
                }
            }

            // Runs after the streams are set up, so a controller failure leaves the streams in
            // place and only the two lists short.
            InitCameraController();
        }

        /// <summary>
        /// One try block covers the controller read and both loops. An exception part-way keeps
        /// what was already added, for example all aux commands but no parameters.
        /// </summary>
        private void InitCameraController()
        {
            try
            {
                CameraController cameraController = m_videoInput.CameraController;

                // A video input without a camera controller has no aux commands and parameters.
                if (cameraController == null)
                {
                    return;
                }

                foreach (AuxCommand auxCommand in cameraController.AuxCommands)
                {
                    AuxCommands.Add(new VsdkAuxCommand(AuxCommands.Count + 1, auxCommand));
                }

                foreach (NameValuePair nameValuePair in cameraController.Parameters)
                {
                    NameValuePairs.Add(new VsdkNameValuePair(nameValuePair));
                }
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get camera controller", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }

        /// <summary>
        /// Cleanup requires Init to have run; DataStream is null before that.
        /// </summary>
        public void Cleanup()
        {
            // Cleans up the main stream and then each created one, unhooking each from the
            // forwarder. The aux command and parameter wrappers are not touched.
            DataStream.Cleanup();
            DataStream.EventReceivedEvent -= DataStream_EventReceivedEvent;

            foreach (VsdkDataStream createdDataStream in CreatedDataStreams)
            {
                createdDataStream.Cleanup();
                createdDataStream.EventReceivedEvent -= DataStream_EventReceivedEvent;
            }
        }

        /// <summary>
        /// Shared handler for all stream wrappers. It passes the receiver on unchanged and does
        /// nothing when nobody has subscribed.
        /// </summary>
        private void DataStream_EventReceivedEvent(object receiver)
        {
            if (EventReceivedEvent != null)
            {
                EventReceivedEvent(receiver);
            }
        }

        /// <summary>
        /// Created stream and parameter states are applied by position; missing ones are added by
        /// GetProperties. Brightness and contrast are written only when they differ.
        /// </summary>
        public void SetState(StateVideoInput state)
        {
            // The main stream state is always applied. The loop below stops at the shorter of the
            // two lengths, so 3 created streams and 2 states apply only the first 2.
            DataStream.SetState(state.DataStreamState);

            StateDataStream[] createdDataStreamStates = state.CreatedDataStreamStates;

            for (int i = 0; i < CreatedDataStreams.Count && i < createdDataStreamStates.Length; i++)
            {
                CreatedDataStreams[i].SetState(createdDataStreamStates[i]);
            }

            // Brightness and contrast share one try block, so if setting brightness throws,
            // contrast is not tried.
            try
            {
                if (m_videoInput.Brightness != state.Brightness)
                {
                    m_videoInput.Brightness = state.Brightness;
                }

                if (m_videoInput.Contrast != state.Contrast)
                {
                    m_videoInput.Contrast = state.Contrast;
                }
            }
            catch (Exception ex)
            {
                // The HRESULT is kept so that, besides IgnoreAndFixLater, two more codes can be
                // let through.
                HRESULT hResult = Common.CheckException(ex, "{0} > {1}: Failed to set brightness and contrast", m_vsdkDeviceProxy.Name, Name);

                // E_FAIL and E_NOTIMPL are tolerated, since a device may reject these values.
                if (hResult != HRESULT.E_FAIL && hResult != HRESULT.E_NOTIMPL && hResult != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            // Parameters are applied even after brightness or contrast failed without an abort,
            // again up to the shorter length.
            StateNameValuePair[] nameValuePairStates = state.CameraControllerState.NameValuePairStates;

            for (int i = 0; i < NameValuePairs.Count && i < nameValuePairStates.Length; i++)
            {
                NameValuePairs[i].SetState(nameValuePairStates[i]);
            }
        }

        /// <summary>
        /// Fills the parts of the state that come from wrappers. When i reaches an array's length,
        /// one new entry is added and the array is read again, so index i is always valid. A state
        /// with 1 created-stream entry and 3 wrappers gets 2 entries added; a longer array keeps
        /// its extra entries untouched.
        /// </summary>
        private void GetPropertiesExt(StateVideoInput state)
        {
            state.Index = m_index;

            DataStream.GetProperties(state.DataStreamState);

            for (int i = 0; i < CreatedDataStreams.Count; i++)
            {
                if (i == state.CreatedDataStreamStates.Length)
                {
                    state.Add(new StateDataStream());
                }

                CreatedDataStreams[i].GetProperties(state.CreatedDataStreamStates[i]);
            }

            // Aux command states and parameter states are both grown through the camera controller
            // state's Add.
            StateCameraController cameraControllerState = state.CameraControllerState;

            for (int i = 0; i < AuxCommands.Count; i++)
            {
                if (i == cameraControllerState.AuxCommandStates.Length)
                {
                    cameraControllerState.Add(new StateAuxCommand());
                }

                AuxCommands[i].GetProperties(cameraControllerState.AuxCommandStates[i]);
            }

            for (int i = 0; i < NameValuePairs.Count; i++)
            {
                if (i == cameraControllerState.NameValuePairStates.Length)
                {
                    cameraControllerState.Add(new StateNameValuePair());
                }

                NameValuePairs[i].GetProperties(cameraControllerState.NameValuePairStates[i]);
            }
        }

        /// <summary>
        /// All device reads share one try block, so a failure leaves the later fields as they were
        /// in the state. GetPropertiesExt runs either way.
        /// </summary>
        public void GetProperties(StateVideoInput state)
        {
            try
            {
                // The name is read fresh from the device here, not taken from m_videoInputName.
                state.Name = m_videoInput.Name;
                // The input state is stored in its text form.
                state.VideoInputState = m_videoInput.State.ToString();
                state.SignalState = m_videoInput.SignalState;
                state.MotionState = m_videoInput.MotionState;
                state.AlarmState = m_videoInput.AlarmState;
                state.Brightness = m_videoInput.Brightness;
                state.Contrast = m_videoInput.Contrast;
                state.MotionDetectorsState = m_videoInput.MotionDetectorsState;
                state.MotionDetectorsConfigId = m_videoInput.MotionDetectorsConfigId;
                state.RecordingState = m_videoInput.RecordingState;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "{0} > {1}: Failed to get properties", m_vsdkDeviceProxy.Name, Name) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }

            GetPropertiesExt(state);
        }
    }
}
