/*
 * Wraps an SDK DeviceInfo and copies its fields into a StateDeviceInfo. The constructor casts to
 * newer optional interfaces and captures the certificates once. GetProperties reads the base
 * fields, then reads each optional field only when its interface exists and its capability flag is
 * still set. A tolerated failure on an optional field clears that flag and puts a fallback value
 * in the state, so later calls skip that field.
 */
using System;
using System.Collections.Generic;
using Bosch.VideoSDK.Device;
using Bosch.VideoSDK.GCALib;
using Bosch.VideoSDK;

namespace CompleteCSharpSample
{
    public class VsdkDeviceInfo
    {
        // define the required SDK data members
        DeviceInfo m_deviceInfo = null;
        /// <summary>
        /// Each of these is null when the object does not implement that interface, and
        /// GetProperties then skips the fields it provides.
        /// </summary>
        IDeviceInfo2 m_deviceInfo2 = null;
        IDeviceInfo3 m_deviceInfo3 = null;
        IDeviceInfo4 m_deviceInfo4 = null;
        IDeviceInfo5 m_deviceInfo5 = null;
        IDeviceInfo6 m_deviceInfo6 = null;

        // constructor
        public VsdkDeviceInfo(DeviceInfo deviceInfo)
        {
            m_deviceInfo = deviceInfo;
            m_deviceInfo2 = deviceInfo as IDeviceInfo2;
            m_deviceInfo3 = deviceInfo as IDeviceInfo3;
            m_deviceInfo4 = deviceInfo as IDeviceInfo4;
            m_deviceInfo5 = deviceInfo as IDeviceInfo5;
            m_deviceInfo6 = deviceInfo as IDeviceInfo6;
            // The certificate collection is read with indexes from 1 to Count inclusive, and that
            // index is passed to each VsdkCertificate. Certificates are captured only here, so
            // ones added later are not seen.
            if (m_deviceInfo3 != null)
            {
                for (int i = 1; i <= m_deviceInfo3.Certificates.Count; ++i)
                {
                    VsdkCertificate cert = new VsdkCertificate(i, m_deviceInfo3.Certificates[i]);
                    Certificates.Add(cert);
                }
            }
        }
        /// <summary>
        /// These start true. Each is cleared after its property read fails with a tolerated code
        /// and stays cleared for this object's lifetime.
        /// </summary>
        bool m_ipCameraSupported = true;
        bool m_ptzSupported = true;
        bool m_idSupported = true;
        bool m_softwareVersionSupported = true;
        bool m_variantIDSupported = true;
        bool m_networkScanResponseDetailsSupported = true;
        List<VsdkCertificate> Certificates = new List<VsdkCertificate>();

        // interface methods

        // set / get device info
        public void GetProperties(StateDeviceInfo state)
        {
            // The base fields share this outer try: if one throws, the rest of the method,
            // including the optional fields and certificates, is skipped for this call.
            try
            {
                state.Audio = m_deviceInfo.Audio;
                state.Description = m_deviceInfo.Description;
                state.IPAddress = m_deviceInfo.IPAddress;
                state.MacAddress = m_deviceInfo.MacAddress;
                state.Name = m_deviceInfo.Name;
                state.ProgID = m_deviceInfo.ProgID;
                state.DeviceSubType = m_deviceInfo.SubType;
                state.DeviceType = m_deviceInfo.Type.ToString();
                state.URL = m_deviceInfo.URL;

                if (m_deviceInfo2 != null)
                {
                    // AllURLs has no flag and no try of its own, so a failure here falls to the
                    // outer catch.
                    state.AllURLs = m_deviceInfo2.AllURLs;
                    // ipcamera
                    if (m_ipCameraSupported)
                    {
                        try
                        {
                            // OptionalBool keeps three cases apart: True or False from the device,
                            // and Unknown when the read failed.
                            state.IPCamera = m_deviceInfo2.IPCamera ? OptionalBool.True : OptionalBool.False;
                        }
                        catch (Exception e)
                        {
                            state.IPCamera = OptionalBool.Unknown;
                            m_ipCameraSupported = false;
                            HRESULT hr = Common.CheckException(e, "Failed to get device info IP camera property");
                            if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                            {
                                Common.Abort();
                            }
                        }
                    }

                    // ptz
                    if (m_ptzSupported)
                    {
                        try
                        {
                            state.PTZ = m_deviceInfo2.PTZ ? OptionalBool.True : OptionalBool.False;
                        }
                        catch (Exception e)
                        {
                            state.PTZ = OptionalBool.Unknown;
                            m_ptzSupported = false;
                            HRESULT hr = Common.CheckException(e, "Failed to get device info PTZ property");
                            if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                            {
                                Common.Abort();
                            }
                        }
                    }

                    // ID
                    if (m_idSupported)
                    {
                        try
                        {
                            state.ID = m_deviceInfo2.ID;
                        }
                        catch (Exception e)
                        {
                            // Fallback values for failed reads are an empty guid here, an empty
                            // string for text fields and 0 for the variant ID.
                            state.ID = Guid.Empty;
                            m_idSupported = false;
                            HRESULT hr = Common.CheckException(e, "Failed to get device info ID property");
                            if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                            {
                                Common.Abort();
                            }
                        }
                    }
                }

                // Needs both IDeviceInfo4 and a flag that has not been cleared.
                if (m_deviceInfo4 != null && m_softwareVersionSupported)
                {
                    try
                    {
                        state.SoftwareVersion = m_deviceInfo4.SoftwareVersion;
                    }
                    catch (Exception e)
                    {
                        state.SoftwareVersion = "";
                        m_softwareVersionSupported = false;
                        HRESULT hr = Common.CheckException(e, "Failed to get device info software version property");
                        if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                        {
                            Common.Abort();
                        }
                    }
                }

                if (m_deviceInfo5 != null && m_variantIDSupported)
                {
                    try
                    {
                        state.VariantID = m_deviceInfo5.VariantID;
                    }
                    catch (Exception e)
                    {
                        state.VariantID = 0;
                        m_variantIDSupported = false;
                        HRESULT hr = Common.CheckException(e, "Failed to get device info variant ID property");
                        if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                        {
                            Common.Abort();
                        }
                    }
                }

                if (m_deviceInfo6 != null && m_networkScanResponseDetailsSupported)
                {
                    try
                    {
                        state.NetworkScanResponseDetails = m_deviceInfo6.NetworkScanResponseDetails;
                    }
                    catch (Exception e)
                    {
                        state.NetworkScanResponseDetails = "";
                        m_networkScanResponseDetailsSupported = false;
                        HRESULT hr = Common.CheckException(e, "Failed to get device info network scan response details property");
                        if (hr != HRESULT.E_NOTIMPL && hr != HRESULT.IgnoreAndFixLater)
                        {
                            Common.Abort();
                        }
                    }
                }

                // Copies certificate i into state entry i, appending an empty entry when the state
                // array is exactly one short. For example, 3 certificates and 1 state entry append
                // at i=1 and i=2. State entries beyond the certificate count are left as they are.
                for (int i = 0; i < Certificates.Count; i++)
                {
                    if (i == state.Certificates.Length)
                    {
                        state.Add(new StateCertificate());
                    }
                    Certificates[i].GetProperties(state.Certificates[i]);
                }
            }
            catch (Exception e)
            {
                // Unlike the optional reads, only IgnoreAndFixLater avoids an abort here;
                // E_NOTIMPL is not tolerated.
                HRESULT hr = Common.CheckException(e, "Failed to get device info properties");
                if (hr != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
