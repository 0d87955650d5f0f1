using System;
using Bosch.VideoSDK.GCALib;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Wraps one certificate of a device's certificate collection; the index is the collection's
    /// 1-based index.
    /// </summary>
    public class VsdkCertificate
    {
        private int m_index;
        private Certificate m_certificate;

        public VsdkCertificate(int index, Certificate certificate)
        {
            m_index = index;
            m_certificate = certificate;
        }

        public void GetProperties(StateCertificate state)
        {
            // Index is set before the SDK calls, so it is filled even if reading fails.
            state.Index = m_index;

            try
            {
                state.Subject = m_certificate.Subject;
                state.Issuer = m_certificate.Issuer;
                state.SerialNumber = m_certificate.SerialNumber;
                state.ValidFrom = m_certificate.ValidFrom;
                state.ValidTo = m_certificate.ValidTo;
            }
            catch (Exception ex)
            {
                if (Common.CheckException(ex, "Failed to get certificate {0} properties", m_index) != HRESULT.IgnoreAndFixLater)
                {
                    Common.Abort();
                }
            }
        }
    }
}
