/*
 * Supplies certificates as raw bytes: a collection for signature verification and one for server
 * connections.
 */
using System.Collections.Generic;

namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface ITrustedCertificatesProvider
    {
        IReadOnlyCollection<byte[]> LoadSignatureVerificationCertificates();

        byte[] LoadServerConnectionCertificate();
    }
}
