using System;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Melvitia.CommunicationLibrary.PhysicalLayer
{
    public static class DeviceTlsValidation
    {
        public static RemoteCertificateValidationCallback TrustOnlyThisRootCa(
            X509Certificate2 rootCaCert)
        {
            if (rootCaCert == null)
                throw new ArgumentNullException(nameof(rootCaCert));

            var expectedRootThumbprint = NormalizeThumbprint(rootCaCert.Thumbprint);

            return (sender, cert, certChain, sslPolicyErrors) =>
            {
                if (cert == null)
                    return false;

                var endCert = new X509Certificate2(cert);
                using (var chain = new X509Chain())
                {
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;

                    // Make the pinned root CA available for building the chain
                    chain.ChainPolicy.ExtraStore.Add(rootCaCert);

                    // Helpful for private roots not installed in OS trust store
                    chain.ChainPolicy.VerificationFlags |=
                        X509VerificationFlags.AllowUnknownCertificateAuthority;

                    var built = chain.Build(endCert);

                    // Allow "untrusted root" only because we are treating the pinned root as valid
                    if (!built && chain.ChainStatus.Any(s =>
                            s.Status != X509ChainStatusFlags.UntrustedRoot))
                        return false;

                    // Final: ensure the last element in the chain is the pinned root CA
                    var chainRoot = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
                    return string.Equals(
                        NormalizeThumbprint(chainRoot.Thumbprint),
                        expectedRootThumbprint,
                        StringComparison.OrdinalIgnoreCase);
                }
            };
        }

        private static string NormalizeThumbprint(string thumbprint)
        {
            return (thumbprint ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
        }
    }
}
