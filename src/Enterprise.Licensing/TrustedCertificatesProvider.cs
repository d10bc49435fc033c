/*
 * Returns certificate bytes embedded as resources: the signature verification certificate as a
 * one-item collection, and the server connection certificate.
 */
using System.Collections.Generic;

using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Licensing.Properties;

namespace Enterprise.Licensing
{
	public sealed class TrustedCertificatesProvider : ITrustedCertificatesProvider
	{
		public IReadOnlyCollection<byte[]> LoadSignatureVerificationCertificates()
		{
            return new [] { Resources.SignatureVerificationCertificate };
		}

		public byte[] LoadServerConnectionCertificate()
		{
            return Resources.ServerConnectionCertificate;
		}
	}
}
