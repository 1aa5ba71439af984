using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Melvitia.CWL
{
    /// <summary>
    /// Licence keys, registration codes and activation keys of the program's subjects (modules).
    /// 
    /// A licence key is Base32 text (groups may be split by '-'). The registration code sent to the licence
    /// server (or typed into the licence portal) is Base32 of the subject code, the licence key's bytes and
    /// the machine hash. The activation key comes back from the licence server, which signs it; its check
    /// needs the licence authority's verification key, which is not part of this build, so no activation key
    /// passes CheckActKey here.
    /// </summary>
    public static class MelvitiaLicence
    {
        /// <summary>Length of the machine hash put into a registration code [B]</summary>
        private const int MACHINE_HASH_LEN = 16;

        /// <summary>Key of the deactivation code's encoding (CwlEncoding)</summary>
        public static readonly byte[] DEACT_CODE_ENCODING_KEY = Encoding.ASCII.GetBytes("DEACT");

        /// <summary>
        /// Hash identifying this machine
        /// </summary>
        public class MachineHash
        {
            public MachineHash(byte[] hash)
            {
                Hash = hash;
            }

            public byte[] Hash { get; private set; }
        }

        /// <summary>
        /// Hash of this machine: its name, processor count, system and the physical addresses of its network adapters.
        /// Throws when it can't be made.
        /// </summary>
        public static MachineHash GenMachineHash()
        {
            string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => a.Length > 0)
                .OrderBy(a => a));
            string text = string.Join("|", Environment.MachineName, Environment.ProcessorCount, Environment.OSVersion.Platform, macs);

            using (SHA256 sha = SHA256.Create())
            {
                return new MachineHash(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Take(MACHINE_HASH_LEN).ToArray());
            }
        }

        /// <summary>Local check of a licence key's form (Base32, not empty)</summary>
        public static bool VerifyLicKey(string licKey)
        {
            byte[] bytes;
            return TryBase32(licKey, out bytes);
        }

        /// <summary>Registration code of a licence key for a subject on a machine</summary>
        public static string CreateRegCode(string licKey, byte subject, MachineHash machineHash)
        {
            if (machineHash == null) { throw new ArgumentNullException("machineHash"); }

            byte[] licBytes;
            if (!TryBase32(licKey, out licBytes)) { throw new ArgumentException("Bad format of licence key", "licKey"); }

            return Base32Encoding.ToString(new[] { subject }.Concat(licBytes).Concat(machineHash.Hash).ToArray());
        }

        /// <summary>
        /// Checks the activation key of a subject for this machine. The key is signed by the licence server;
        /// without the authority's verification key no key is accepted.
        /// </summary>
        public static bool CheckActKey(CwlSubject cwlSubject, MachineHash machineHash, byte subject, out string msg)
        {
            byte[] regBytes;
            if (cwlSubject == null || !VerifyLicKey(cwlSubject.LicKey))
            {
                msg = "Bad format of licence key.";
                return false;
            }
            if (!ActKeyToRegCodeBytes(cwlSubject.ActivationKey, out regBytes))
            {
                msg = "Bad format of activation key.";
                return false;
            }
            if (machineHash == null)
            {
                msg = "Machine hash is not known.";
                return false;
            }

            msg = "The activation key can't be verified: the licence authority's verification key is not part of this build.";
            return false;
        }

        /// <summary>Bytes of an activation key (Base32); false when it is not one</summary>
        public static bool ActKeyToRegCodeBytes(string actKey, out byte[] regBytes)
        {
            return TryBase32(actKey, out regBytes);
        }

        /// <summary>The text without the characters XML does not allow</summary>
        public static string CleanInvalidXmlChars(string text)
        {
            if (text == null) { return null; }
            return new string(text.Where(XmlConvert.IsXmlChar).ToArray());
        }

        private static bool TryBase32(string text, out byte[] bytes)
        {
            bytes = null;
            if (string.IsNullOrWhiteSpace(text)) { return false; }
            try
            {
                bytes = Base32Encoding.ToBytes(text);
            }
            catch (FormatException)
            {
                return false;
            }
            return bytes.Length > 0;
        }
    }
}
