/*
 * Supplies built-in root certificates picked by enum value, decoding each from an embedded base64
 * constant on first request and caching the resulting X509Certificate2 instance. GetCert checks
 * the shared cache under a lock and, on a miss, decodes and builds the certificate outside the
 * lock. It then stores the result under a second lock, so later calls for the same value return
 * the very same object.
 */
using System;
using System.Collections.Generic;

namespace Melvitia.CommunicationLibrary.Certs
{
    public static class CertsStore
    {
        /// <summary>
        /// Selects which embedded certificate GetCert returns; each member maps to one base64
        /// constant in the switch of GetCert.
        /// </summary>
        public enum Cert
        {
            MelvitiaRootCA,
            DummyRootCA
        }


        /// <summary>
        /// Holds one built certificate per enum value once GetCert has succeeded for it; the
        /// dictionary itself also serves as the lock object for every read and write.
        /// </summary>
        private static readonly Dictionary<Cert, System.Security.Cryptography.X509Certificates.X509Certificate2> CertCache =
            new Dictionary<Cert, System.Security.Cryptography.X509Certificates.X509Certificate2>();


        #region MELVITIA_ROOT_CA_CERT

        /// <summary>
        /// Base64 of certificate bytes, decoded as is by Convert.FromBase64String and passed
        /// straight to the X509Certificate2 constructor.
        /// </summary>
        private const string MELVITIA_ROOT_CA_CERT_base64 =
            "MIIEQzCCAyugAwIBAgIUf0MruiisVhmh57dgtfa49gmpopgwDQYJKoZIhvcNAQELBQAwga8xCzAJBgNVBAYTAkNaMRcwFQYDVQQIDA5DemVjaCBSZXB1YmxpYzEdMBsGA1UEBwwUUm96bm92IHBvZCBSYWRob3N0ZW0xHDAaBgNVBAoME0NPTUVUIFN5c3RlbSBzLnIuby4xDDAKBgNVBAsMA1ImRDEYMBYGA1UEAwwPQ09NRVQgU3lzdGVtIENBMSIwIAYJKoZIhvcNAQkBFhNpbmZvQGNvbWV0c3lzdGVtLmN6MCAXDTE4MTEwNDEyMDkyMFoYDzIwOTgxMDE1MTIwOTIwWjCBrzELMAkGA1UEBhMCQ1oxFzAVBgNVBAgMDkN6ZWNoIFJlcHVibGljMR0wGwYDVQQHDBRSb3pub3YgcG9kIFJhZGhvc3RlbTEcMBoGA1UECgwTQ09NRVQgU3lzdGVtIHMuci5vLjEMMAoGA1UECwwDUiZEMRgwFgYDVQQDDA9DT01FVCBTeXN0ZW0gQ0ExIjAgBgkqhkiG9w0BCQEWE2luZm9AY29tZXRzeXN0ZW0uY3owggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQC7KKP1iPxkorwEOiRUrPGDUhHnCFQMqUzjpXF70Iy/R3Y/TQQJu9Nb7kwOrC/b8p9S3irJ9LNd1QUuJAOjydO9klp/HlN//SEODY7rlaL/udGAdybiRfKlMqvE8Jk90oidSyeXGohgIk3vO+BmoMkiNxtB25H+5CNkEHF9o+BkkfW6YQfnBperD4t5dKYCUwLXhKGvCXDhjGYsSlK9p9EJLSAKqIxROwqS9IIiEC+ffdQFtu8KZC2nvwwpmQ7VWTX9a+u7/Twa4ibZIEShuTlNSHxuUC2dC02Pzb+UChUnGGCLLMV/4JKLVDnMvMUiKDTPYXCvVGTdTpLSJIHLGayXAgMBAAGjUzBRMB0GA1UdDgQWBBSUnwbd0gZpumAQGzwLIdID3vu4rjAfBgNVHSMEGDAWgBSUnwbd0gZpumAQGzwLIdID3vu4rjAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4IBAQBj8RK7X6OaMzz3wKruccp8exAya7Q1LCd0NUgPdqqACdQBrOcT1QRl6mzjKKuuR95+Cu66UwDqdgSe3UxyhX89E/4BhiAsAO1qt7SlZyO6pz+rU5NJWxGKA0nKqOPH4yIx8d6YyMoVbV6HiGDusUM66mtu5wYUk66qtcA8IhRI4gHySDKbfQy5DxwLmg81n8wAX41UJeV2XXSrVno3ixkIBNBw7m91dMMb5WdUFX41Tm9ks1/pDQ9o5IITfkxPlOR3E1IxqwjgV0xNxTjZ1jk91vD4Tlu9OPHZk85us0sGf/scxDOdFw16CvsGqyT3jmrA8qHm9ncuNQBLHwRYJVTN";

        #endregion

        #region DUMMY_ROOT_CA_CERT

        /// <summary>
        /// Also base64 and decoded the same way; the resulting bytes go to the same constructor, so
        /// they must be in a form it accepts.
        /// </summary>
        private const string DUMMY_ROOT_CA_CERT_base64 =
            @"LS0tLS1CRUdJTiBDRVJUSUZJQ0FURS0tLS0tDQpNSUlGampDQ0EzYWdBd0lCQWdJVVh4dGpwZGo4cXhLKzhFNW13T1F6LzZiNzNEd3dEUVlKS29aSWh2Y05BUUVMDQpCUUF3WHpFTE1Ba0dBMVVFQmhNQ1Exb3hEakFNQmdOVkJBZ01CVU42WldOb01ROHdEUVlEVlFRSERBWlNiM3B1DQpiM1l4RkRBU0JnTlZCQW9NQzBwUUlFUjFiVzE1SUVOQk1Sa3dGd1lEVlFRRERCQnFjRjlrZFcxdGVWOXliMjkwDQpYMk5oTUI0WERUSTJNREl3TlRFeE1EZ3pNbG9YRFRNMk1ESXdNekV4TURnek1sb3dYekVMTUFrR0ExVUVCaE1DDQpRMW94RGpBTUJnTlZCQWdNQlVONlpXTm9NUTh3RFFZRFZRUUhEQVpTYjNwdWIzWXhGREFTQmdOVkJBb01DMHBRDQpJRVIxYlcxNUlFTkJNUmt3RndZRFZRUUREQkJxY0Y5a2RXMXRlVjl5YjI5MFgyTmhNSUlDSWpBTkJna3Foa2lHDQo5dzBCQVFFRkFBT0NBZzhBTUlJQ0NnS0NBZ0VBczlZMzBoU2dIdEtQcTg0UEtRVEFaNGVRd0RPZlc3ajc3dkZ6DQpQaGlNS2YxQk94eEtNQmlORllGK3I4dHZTTVlWV3BYYmJoa3RrTnMxWTNPK3ZnaGJVb1ZhcCs3U1FxeGFqNEM0DQpzZ1J3OS9lbFlPa2hWZHlkZmZNOUFud2wrNlhMRVppQ1RnenRMbmd3NW5GL09BN3huUVA1SHBZdktudHAyejUvDQo2eTVRdEMyOGduaExZUEpqVVFQanVScktWQWJOaFQzQ1dra1hqaTQrdENZYlpMRlozQ0QxM0cva2IwMU5sYVhZDQowcm83OGJjZ0lpVmNaOXFHYmlrVkY5OHV1dXFORGtDakIrWnd5ME0vb0prNlBlT2xMblhleGpCb2l1SEt5YnhVDQp3bFIwOXdybmpvd0J5d2JHRW5ka1VGQUxPb01uQnVza3F5WVAvYUNEMEltMStSSUhKT1dTWk16K0l4ZDRlcEhsDQoremN4NmpPczkyVi9LdFdpdTZqQzcyMklheGRldU5wRTNCbU9aM25QM2Y0REtyYnNsNzRJZ3hrWlBlSmsrdjJEDQpWSFhSWDRPcm4zeDZZQVB6cnQyVW1NZlpTWklTWE9xMWtoaTVBVEpCQ1dqblFSbGw2L1pnd0ViTUo1WERmNUZHDQo5YVd4S2lEQ3BqU1k2MTc4QWZSRHkyMGVlTmxrNkxiVkdrRHRlaVRVbVIzQTFGb0dDdHd5a2p4cVNvSlRQU1VuDQpWdTk4NnhQRHc1K0JPYmJib3EzQkQ5ZDJUMVVuZTRpMm5hcmFNZURYTmVqQ25qb000TUFGUDJyaHNNQnQzTG1tDQpFa1pMQmZVaHJaME5ra2Jlc1lSdHlVdlNnM2FBZWxJcWdpdm9nZy9LYngySDdlNjBLUXphQy9OZ2lpWnBLSjFnDQpFTGF5TGhNQ0F3RUFBYU5DTUVBd0R3WURWUjBUQVFIL0JBVXdBd0VCL3pBT0JnTlZIUThCQWY4RUJBTUNBUVl3DQpIUVlEVlIwT0JCWUVGTXlMRDJzdjhRRUtMUWR2eTFweStGdS9hU1MzTUEwR0NTcUdTSWIzRFFFQkN3VUFBNElDDQpBUUNGTytnVkRlc3FrMmRmdHkzZzJEbkNybEtpa3hBMkFkSjJNZm9wQkdBVlJabnFVcFpmZnpHcnlkdlYxU2dFDQoyMHB3Z3hKZWY2NnA2WlRGUGVnOE93OGx4NkF5WjU0b0IzUmxnUjgrZEpFWm9XVi80cjlGaXhEMmxzWWZFK0JXDQo4UkhaT2ZOd0JTbEtTR29FdHpiUG1uSU5iWnN6MWxjTmRZcjh6cnJyczhGRkFKenRxeTdJTDBYYTBSamUzb2NmDQp1U0JYaFJuYXRDVEp5UDhYY3hDd1dXRkp4VXpSK0cwdEdXcEdSRUxPeVovalNrRks4cWpYQ2R6VFJoTmgwRGpqDQpERXlDekhKak9GWWtYR0owQnlMWWZOdzIxRTJVR0wrazVCSk12UGhjUDV5TTNCeFlTYldhbEN6ZEt2ZENJYTlQDQoxZEszcFd4L1ExOWkxL1BuQzd0YnhVOERua244UUFNeExNVGNLRHRZZzJ2VUp5VzZlcDVMcnlJMXErNDFGcGs3DQp5ZnpxS2xsbHY1ZWZzR0RmWGo2cHBUK0F4bkdEMVI2L0krMm9yVUtkcUQ5cFVURVZKMDI0ZzRRYnZjdG85VzhIDQovd1FWOEJRT3lqOFBUUnFmUk1YVGthd0R6Z3VsYUgwdXZEdnZNQ04wc3ZqNU00U2x6eTdqcTVidFhUNHNmOC9FDQphWVNvbHExWUtzWEE5WkdMT0c0S1l3d2ZTQ1ltdWo4YTVLVjZ4UThaWkc2eHB1dmd3d0U1V1BTYWU3b2VXV1VDDQpuSTF0TzIvcFRKQ2xlSk9CdG5qL3ZZWXBnS0d3VFRqYTlSaFlydlIyeGg5Y3p1eVk3NTE4SXpXSzV3RkhmQ0tFDQpwajFsZWhqdVRheWVYSzcycForMklMSURnUjlzQlQ0QlFXNHpGSDVHV29vZHdRPT0NCi0tLS0tRU5EIENFUlRJRklDQVRFLS0tLS0NCg==";

        #endregion


        /// <summary>
        /// Returns the cached certificate for cert, or builds and caches it. The returned object is
        /// shared with every later caller, so disposing or altering it affects them too. If
        /// decoding or construction throws, nothing is stored and the next call tries again.
        /// </summary>
        public static System.Security.Cryptography.X509Certificates.X509Certificate2 GetCert(Cert cert)
        {
            // Only the lookup is locked and building happens outside the lock, so two threads that
            // miss at the same time can each build a certificate and each return its own, with the
            // later write winning in the cache.
            lock (CertCache)
            {
                System.Security.Cryptography.X509Certificates.X509Certificate2 value;
                if (CertCache.TryGetValue(cert, out value))
                {
                    return value;
                }
            }


            string certBase64;
            switch (cert)
            {
                case Cert.MelvitiaRootCA:
                    certBase64 = MELVITIA_ROOT_CA_CERT_base64;
                    break;
                case Cert.DummyRootCA:
                    certBase64 = DUMMY_ROOT_CA_CERT_base64;
                    break;
                // Reached only for values outside the declared members, such as an integer cast to
                // Cert; it throws before anything is decoded or cached.
                default:
                    throw new ArgumentOutOfRangeException(nameof(cert), cert, "Neznámý typ certifikátu.");
            }

            // Convert.FromBase64String throws FormatException on malformed text, and the
            // constructor throws if the bytes are not a readable certificate.
            var cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(System.Convert.FromBase64String(certBase64));

            lock (CertCache)
            {
                // Uses indexer assignment rather than Add, so a certificate stored by a racing
                // thread is overwritten instead of raising a duplicate-key exception.
                CertCache[cert] = cert2;
            }

            return cert2;
        }
    }
}
