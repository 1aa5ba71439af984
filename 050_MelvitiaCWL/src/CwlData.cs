using System.Collections.Generic;

namespace Melvitia.CWL
{
    /// <summary>
    /// The local licence file (cwl.xml): the activated subjects and the file's signature
    /// </summary>
    public class CwlData
    {
        public CwlData()
        {
            Subjects = new List<CwlSubject>();
        }

        /// <summary>Random signature of the saved file, checked against the pattern stored beside it</summary>
        public string Signature { get; set; }

        public List<CwlSubject> Subjects { get; set; }
    }

    /// <summary>
    /// One activated subject (program module): its licence key and the activation key issued for this machine
    /// </summary>
    public class CwlSubject
    {
        /// <summary>Code of the subject</summary>
        public byte SubjectCode { get; set; }

        public string LicKey { get; set; }

        public string ActivationKey { get; set; }
    }

    /// <summary>
    /// The pattern stored in the common application data folder, made from the signature of cwl.xml
    /// </summary>
    public class PatternConfig
    {
        public string Pattern { get; set; }
    }
}
