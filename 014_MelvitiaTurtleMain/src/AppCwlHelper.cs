/*
 * Keeps the program's licence state in three places and activates or deactivates it through a
 * licence server over HTTP. ChechDate reads two registry values under HKLM that must hold the same
 * day number, and counts a 30-day period from that day. Save writes the licence data as XML in the
 * app-data folder with a new random signature, and writes an encrypted prefix of that signature to
 * a second XML file under the common application data folder. Load accepts the licence file only
 * while the two still match. ActivateViaInternet and DeactivateViaInternet first call
 * PingLicServer, then send a GET request and map the numeric result in the XML reply to a result
 * enum; the HashSets group those results for callers.
 */
namespace Melvitia.Turtle.Main
{
    using Microsoft.Win32;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Xml;
    using System.Web;
    using System.Xml.Serialization;

    using Melvitia.CWL;
    using Melvitia.StringUtils;

    /// <summary>
    /// Pomocna trida pro licence (CWL) - registry, datovy soubor, aktivace a deaktivace pres internet
    /// </summary>
    public static class AppCwlHelper
    {
        #region CWL datafile in AppData

        /// <summary>
        /// Name of the licence XML file; Save and Load both combine it with
        /// TurtleConsts.Instance.AppDataFolder, so the two must agree on that folder for a saved
        /// licence to be found.
        /// </summary>
        private const string CWL_FILENAME = "cwl.xml";

        #endregion

        #region Informace pripojeni na server

        /// <summary>Adresa (application setting LicServer)</summary>
        public static string LIC_SERVER = System.Configuration.ConfigurationManager.AppSettings["LicServer"] ?? "http://registration.example";

        /// <summary>Port pro aktivacni Http service (application setting LicServerPort)</summary>
        public static int LIC_SERVER_PORT = int.Parse(System.Configuration.ConfigurationManager.AppSettings["LicServerPort"] ?? "80");

        /// <summary>
        /// Z cryptolic.
        /// 
        /// Encrypted query string params:
        ///     byte reg_code[32],
        ///     byte[32] company[255], 
        ///     byte[32] email[255]
        /// </summary>
        public const string ACTIVATE_PAGE = "/Activate2D010334-2DCD-4F62-8282-7B4DCBDA22A3.aspx";

        /// <summary>
        /// Z cryptolic
        /// 
        /// Encrypted query string params:
        ///     byte deact_code[32],
        ///     byte[32] company[255], 
        ///     byte[32] email[255]
        /// </summary>
        public const string DECTIVATE_PAGE = "/Deactivate7C5C15CF-9E14-4EAD-B2AF-1EA5AA312216.aspx";

        /// <summary>Timeout pro server ping [ms]</summary>
        private const int PING_TIMEOUT = 20000; //[ms]

        /// <summary>Timeout pro poslani requestu REST  serveru [ms]</summary>
        private const int REQ_TIMEOUT = 20000; //[ms]

        #endregion

        #region Default MELVITIA licence

        #region Trial registration codes

        /// <summary>Trial kod pro MelvitiaVision</summary>
        public const string TRIAL_COMETVISION_CODE = "<TRIAL_COMETVISION_CODE>";

        #endregion

        #endregion

        #region Encrypted (backup) license stored in reg

        public const string HKLM_TURTLE_PROG_NAME = "SWForMeasDevsAndDataloggers";

        /// <summary>
        /// Prefix of the second registry key ChechDate reads; the program code is appended
        /// directly, so the prefix must keep its trailing backslash.
        /// </summary>
        private static string pathTrash = @"Software\CLSec CS Limited\";
        /// <summary>
        /// ChechDate builds the first key as pathProgRoot + programName + pathProgFin, so a program
        /// name "Logger" opens the root followed by Logger\MainForm.
        /// </summary>
        private static string pathProgRoot = @"Software\MelvitiaLoggers\";
        private static string pathProgFin = @"\MainForm";

        /// <summary>
        /// Vraci pocet zbyvajicich dni (30 dni od data v registry),
        /// -1 pokud hodnoty nesouhlasi nebo lhuta uplynula, -2 pri chybe cteni registry
        /// </summary>
        public static int ChechDate(string programCode, string programName)
        {
            // All four values are assigned inside the try; every failure there returns -2 before
            // they are used, which is why they need no initial values.
            string environment;
            int number1;
            string idTry;
            int number2;

            try
            {
                // Opens the 32-bit registry view, so on 64-bit Windows the same keys are read that
                // a 32-bit process would see.
                using (RegistryKey lmMachineKey = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    string meldavia = pathProgRoot + programName + pathProgFin;

                    // OpenSubKey returns null for a missing key, and the GetValue call that
                    // follows then throws. The catch turns that into -2, just as it does for a
                    // missing value, a non-string value or text that does not parse.
                    using (RegistryKey meldaviaKey = lmMachineKey.OpenSubKey(meldavia))
                    {
                        environment = (string)meldaviaKey.GetValue("Environment");
                        // Environment is parsed as hexadecimal text, e.g. "AFC8" gives 45000.
                        number1 = int.Parse(environment, System.Globalization.NumberStyles.HexNumber);
                    }

                    using (RegistryKey clsecKey = lmMachineKey.OpenSubKey(pathTrash + programCode))
                    {
                        idTry = (string)clsecKey.GetValue("ID");
                        // ID is parsed as decimal text, so it must equal the Environment number
                        // written in the other base: "45000" matches "AFC8".
                        number2 = int.Parse(idTry);
                    }
                }
            }
            catch
            {
                return (-2);
            }
            // A mismatch between the two values returns the same -1 as an expired period.
            if (number1 != number2) { return (-1); }

            // The shared number is read as an OLE Automation date, which is a count of days, so d1
            // falls at midnight. Because d2 is also cut to the date, the difference below is a
            // whole number of days.
            DateTime d1 = DateTime.FromOADate(number1);
            DateTime d2 = DateTime.Now.Date;
            // If d1 is 10 days before today the method returns 20. If d1 is exactly 30 days ago,
            // d1+30 equals today and the method returns 0, not -1. At 31 days ago it returns -1.
            if (d1.AddDays(30) < d2) { return (-1); }
            return ((d1.AddDays(30) - d2).Days);
        }

        #endregion

        #region CWL data file stored in AppData

        /// <summary>
        /// Folder and file under the common application data folder that hold the signature check;
        /// Save writes it and Load reads it.
        /// </summary>
        private const string LIC_FILE_SIGN_CYPHER_FOLDER = "Master pattern setup";
        private const string LIC_FILE_SIGN_CYPHER_FILENAME = "config.xml";
        /// <summary>
        /// Save stores only this many leading characters of the encrypted signature, and Load
        /// compares only this many.
        /// </summary>
        private const int LIC_FILE_SIGN_CYPHER_LEN = 37;

        #region Save

        /// <summary>Private key pro AES (stejny jako v cryptolic)</summary>
        private static byte[] FILE_SIGN_PWD_key = new byte[32];

        /// <summary>Private initialization vector pro AES</summary>
        private static byte[] FILE_SIGN_PWD_vector = new byte[16];

        /// <summary>Ulozi licenci</summary>
        public static void Save(CwlData cwlData, string programName)
        {
            if (cwlData == null) { throw new ArgumentNullException("subjects"); }

            // Every save replaces the signature with a new GUID written as 32 hex digits without
            // dashes. A cwl.xml from an earlier save then no longer matches the newly written
            // pattern.
            cwlData.Signature = Guid.NewGuid().ToString().Replace("-", string.Empty);

            XmlSerializer serializer = new XmlSerializer(typeof(CwlData));
            // Creates the app-data folder when it is missing; FileMode.Create then overwrites any
            // earlier cwl.xml.
            Directory.CreateDirectory(TurtleConsts.Instance.AppDataFolder);
            using (FileStream fileStream = new FileStream(Path.Combine(TurtleConsts.Instance.AppDataFolder, CWL_FILENAME), FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fileStream, cwlData);
            }

            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                LIC_FILE_SIGN_CYPHER_FOLDER);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Uses the same key and vector as Load; changing either one makes every previously
            // saved licence fail the comparison in Load.
            SimpleAES sa = new SimpleAES(FILE_SIGN_PWD_key, FILE_SIGN_PWD_vector);
            string cyper = sa.Encrypt(cwlData.Signature);

            PatternConfig patternConfig = new PatternConfig();
            // Only the first LIC_FILE_SIGN_CYPHER_LEN characters of the cipher text are stored;
            // Load recomputes the same prefix from the signature held in cwl.xml.
            patternConfig.Pattern = cyper.Substring(0, LIC_FILE_SIGN_CYPHER_LEN);

            XmlSerializer serializer2 = new XmlSerializer(typeof(PatternConfig));
            string filename2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                LIC_FILE_SIGN_CYPHER_FOLDER,
                LIC_FILE_SIGN_CYPHER_FILENAME);

            // This file is written after cwl.xml. If this step throws, cwl.xml already holds the
            // new signature while the old pattern stays, so Load returns an empty CwlData until a
            // later Save succeeds.
            using (FileStream fileStream = new FileStream(filename2, FileMode.Create, FileAccess.Write))
            {
                serializer2.Serialize(fileStream, patternConfig);
            }

        }

        #endregion

        #region Load

        /// <summary>Nacte licenci ulozenou v souboru</summary>
        public static CwlData Load(string programName)
        {
            string filename = Path.Combine(TurtleConsts.Instance.AppDataFolder, CWL_FILENAME);
            if (!File.Exists(filename))
            {
                // A missing licence file gives a default CwlData instead of an error.
                return (new CwlData());
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CwlData));
                CwlData cwlData;

                // Reading and deserializing cwl.xml happens outside the try below, so a malformed
                // file throws to the caller instead of giving an empty licence.
                using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // The as cast yields null for an object of another type; the Signature access
                    // inside the try then throws, and the catch returns an empty CwlData.
                    cwlData = serializer.Deserialize(fileStream) as CwlData;
                }

                try
                {
                    XmlSerializer serializer2 = new XmlSerializer(typeof(PatternConfig));
                    string filename2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    LIC_FILE_SIGN_CYPHER_FOLDER,
                    LIC_FILE_SIGN_CYPHER_FILENAME);
                    PatternConfig config;

                    // A missing pattern file throws here and reaches the catch, so a licence file
                    // without its pattern counts as no licence.
                    using (FileStream fileStream = new FileStream(filename2, FileMode.Open, FileAccess.Read))
                    {
                        config = serializer2.Deserialize(fileStream) as PatternConfig;
                    }

                    SimpleAES sa = new SimpleAES(FILE_SIGN_PWD_key, FILE_SIGN_PWD_vector);

                    // Encrypts the loaded signature again with the same key and vector and takes
                    // the prefix that Save would have written for it.
                    string validCypher = sa.Encrypt(cwlData.Signature).Substring(0, LIC_FILE_SIGN_CYPHER_LEN);

                    // Only an exact match returns the loaded data. Any difference, such as a
                    // hand-edited Signature element, gives a fresh CwlData.
                    if (config.Pattern == validCypher)
                    { return cwlData; }
                    else
                    { return new CwlData(); }

                }
                catch
                {
                    // Any exception during the check, including a null config, means no valid
                    // licence rather than an error for the caller.
                    return new CwlData();
                }
            }
        }

        #endregion

        #endregion

        #region Aktivace a deaktivace pres internet

        /// <summary>Results zpracovani requestu na aktivaci</summary>
        public enum ActivateViaInternetResultEnum
        {
            /// <summary>Chybny format klice</summary>
            BadFormatOfLicKey = 1,

            /// <summary>Pozadavek uspesne aktivovan, i opakovany pozadavek, nove</summary>
            SuccActivated = 11,
            /// <summary>Chyba CRC reg kodu 2</summary>
            BadRegCode_2 = 12,
            /// <summary>Chyba CRC reg kodu 3</summary>
            BadRegCode_3,
            /// <summary>Chyba CRC reg kodu 4</summary>
            BadRegCode_4,
            /// <summary>Chyba CRC reg kodu 5</summary>
            BadRegCode_5,
            /// <summary>Chyba CRC reg kodu 6</summary>
            BadRegCode_6,
            /// <summary>Chyba CRC reg kodu 7</summary>
            BadRegCode_7,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_8,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_9,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_11,
            /// <summary>Pozadavek odmitnut - vsechny licence pouzity</summary>
            DeniedAllAvalLicsUsed,

            /// <summary>Client nemohl urcit MachineHash - neaktivuje se</summary>
            UnableToGenerateMachineHash,

            /// <summary>Client nemohl zkontatovat lic server - neaktivuje se</summary>
            ServerUnreachable,

            /// <summary>Chyba pri komunikaci s lic serverem - neaktivuje se</summary>
            ErrorWithCommToLicServer,

            /// <summary>Nelze zpracovat odpoved serveru - neaktivuje se</summary>
            UnableToParseResponse,

            /// <summary>Licencni klic neexistuje</summary>
            LicKeyNotExists,

            /// <summary>Sluzba mimo provoz / neocekavana odpoved</summary>
            OutOfService = 99
        }

        /// <summary>Vysledky aktivace - sluzba mimo provoz</summary>
        public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE = new HashSet<ActivateViaInternetResultEnum>()
        {
            ActivateViaInternetResultEnum.ServerUnreachable,
            ActivateViaInternetResultEnum.ErrorWithCommToLicServer,
            ActivateViaInternetResultEnum.UnableToParseResponse,
            ActivateViaInternetResultEnum.OutOfService
        };

        /// <summary>Vysledky aktivace - neocekavana chyba</summary>
        public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__UNEXPECTED_ERR = new HashSet<ActivateViaInternetResultEnum>()
        {
            ActivateViaInternetResultEnum.UnableToGenerateMachineHash,
            ActivateViaInternetResultEnum.BadRegCode_2,
            ActivateViaInternetResultEnum.BadRegCode_3,
            ActivateViaInternetResultEnum.BadRegCode_4,
            ActivateViaInternetResultEnum.BadRegCode_5,
            ActivateViaInternetResultEnum.BadRegCode_6,
            ActivateViaInternetResultEnum.BadRegCode_7
        };

        /// <summary>Vysledky aktivace - chybny lic klic</summary>
        public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__BAD_LIC_KEY = new HashSet<ActivateViaInternetResultEnum>()
        {
            ActivateViaInternetResultEnum.BadFormatOfLicKey,
            ActivateViaInternetResultEnum.LicKeyNotExists
        };

        /// <summary>Vysledky aktivace - zadna volna licence</summary>
        public static readonly HashSet<ActivateViaInternetResultEnum> ACTIVATION_VIA_INTERNET_RESULTS__NO_LICENCE = new HashSet<ActivateViaInternetResultEnum>()
        {
            ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8,
            ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9,
            ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11,
            ActivateViaInternetResultEnum.DeniedAllAvalLicsUsed
        };

        /// <summary>
        /// Requre aktivace licence
        /// provadi pomoci http
        /// </summary>
        /// <param name="subject">predmet</param>
        /// <param name="licKey">Lic klic, respektive v podstate, jeho env</param>
        /// <param name="company">licencnt</param>
        /// <param name="email">mail</param>
        /// <param name="swInfo">souhlas se zasilanim maili s info o sw</param>
        /// <param name="businessInfo">Souhles se zasilanim merketingovych sdelei</param>
        /// <param name="activationKey">re.</param>
        /// <param name="exc">re.</param>
        /// <returns>re</returns>
        public static ActivateViaInternetResultEnum ActivateViaInternet(
            TurtleSubjectEnum subject,
            string licKey,
            string company,
            string email,
            bool swInfo,
            bool businessInfo,
            out string activationKey,
            out Exception exc)
        {
            // A null key throws, whereas a key with a bad format returns BadFormatOfLicKey below.
            if (licKey == null) { throw new ArgumentNullException("lickey"); }
            // Both out values start as null, so every early return leaves them defined. exc is
            // filled only on paths that have an exception or an error message to pass on.
            activationKey = null;
            exc = null;

            #region Tests

            //lokalni kontrola ze lic keys je ok, viz dokument licKeys
            //this way mohu provadet registorvane check serveru bez nutnosti stahovat z hlavniho kde je tabulka lic klicu
            bool isOk = MelvitiaLicence.VerifyLicKey(licKey);
            // The key is checked locally before any network access, so a key that fails
            // VerifyLicKey never reaches the server.
            if (!isOk) { return (ActivateViaInternetResultEnum.BadFormatOfLicKey); }

            //ping licservu
            try
            {
                // PingLicServer throws on any failure, including a timeout after PING_TIMEOUT;
                // that exception is handed back in exc along with ServerUnreachable.
                AppCwlHelper.PingLicServer();
            }
            catch (Exception e)
            {
                exc = e;
                return (ActivateViaInternetResultEnum.ServerUnreachable);
            }

            //generuj mashine hash
            try
            {
                // This call only checks that a machine hash can be made; its result is discarded,
                // and the hash is generated again as an argument to CreateRegCode below.
                MelvitiaLicence.GenMachineHash(); //throws v pripade chyby
            }
            catch (Exception e)
            {
                exc = e;
                return (ActivateViaInternetResultEnum.UnableToGenerateMachineHash);
            }

            #endregion

            //pozadavek na server budez na requestu
            //http://server?reg_code={}&company={}&email={} 
            string regCode = MelvitiaLicence.CreateRegCode(licKey, (byte)subject, MelvitiaLicence.GenMachineHash());

            // Null becomes an empty string so that the extension and helper calls below always
            // receive a string.
            company = company ?? "";
            email = email ?? "";
            // Each field goes through Truncate(255) and then CleanInvalidXmlChars before it is
            // placed in the query.
            company = company.Truncate(255);
            email = email.Truncate(255);
            #region Clean XML chars

            company = MelvitiaLicence.CleanInvalidXmlChars(company);
            email = MelvitiaLicence.CleanInvalidXmlChars(email);

            #endregion

            // The page path is appended to the configured server address; setting Port afterwards
            // replaces any port written in that address.
            UriBuilder uriBuilder = new UriBuilder(AppCwlHelper.LIC_SERVER + ACTIVATE_PAGE);
            uriBuilder.Port = AppCwlHelper.LIC_SERVER_PORT;
            // Parses the query already in the URI, which is empty unless the address has one, into
            // a collection. The collection URL-encodes the values when ToString assigns them back
            // below.
            var val = HttpUtility.ParseQueryString(uriBuilder.Query);
            val["reg_code"] = regCode;
            val["company"] = company;
            val["email"] = email;
            // The consent flags are sent as "1" or "0".
            val["swinfo"] = swInfo ? "1" : "0";
            val["business_info"] = businessInfo ? "1" : "0";
            uriBuilder.Query = val.ToString();

            string resultStr = "";
            try
            {

                // A plain HTTP/1.1 GET with everything in the query; REQ_TIMEOUT limits how long
                // GetResponse waits.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
                request.Method = "GET";
                request.ProtocolVersion = HttpVersion.Version11;
                request.Timeout = REQ_TIMEOUT; //[ms]


                // GetResponse throws WebException for connection failures, timeouts and
                // non-success HTTP statuses; the catch below maps all of them to
                // ErrorWithCommToLicServer.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream s = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(s))
                using (XmlReader xmlReader = XmlReader.Create(sr))
                {
                    // ReadToFollowing only moves forward, so the reply must contain Envelope,
                    // Body, the response element, ActivationResult and ActivationKey in that
                    // order. Any missing step returns UnableToParseResponse with activationKey
                    // still null.
                    bool zBody = xmlReader.ReadToFollowing("Envelope", @"http://schemas.xmlsoap.org/soap/envelope/");
                    if (!zBody)
                    { return (ActivateViaInternetResultEnum.UnableToParseResponse); }
                    zBody = xmlReader.ReadToFollowing("Body", @"http://schemas.xmlsoap.org/soap/envelope/");
                    if (!zBody)
                    { return (ActivateViaInternetResultEnum.UnableToParseResponse); }

                    bool zResult = xmlReader.ReadToFollowing("ActivateFullRegistrationResponse", @"http://meldavia.cz/schemas/CwlActivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (ActivateViaInternetResultEnum.UnableToParseResponse); }

                    zResult = xmlReader.ReadToFollowing("ActivationResult", @"http://meldavia.cz/schemas/CwlActivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (ActivateViaInternetResultEnum.UnableToParseResponse); }
                    // ReadString returns the element's text, or an empty string for an empty
                    // element, and that empty text later fails Convert.ToInt32.
                    resultStr = xmlReader.ReadString();

                    zResult = xmlReader.ReadToFollowing("ActivationKey", @"http://meldavia.cz/schemas/CwlActivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (ActivateViaInternetResultEnum.UnableToParseResponse); }
                    // On success this is the activation key handed to the caller; for unknown
                    // result codes the same text is placed in the error message instead.
                    activationKey = xmlReader.ReadString();
                }
            }
            catch (Exception e)
            {
                // Malformed XML makes XmlReader throw as well, so that case lands here as
                // ErrorWithCommToLicServer rather than UnableToParseResponse.
                exc = e;
                return (ActivateViaInternetResultEnum.ErrorWithCommToLicServer);
            }

            int result = 0;
            try
            {
                // Empty or non-numeric text throws FormatException, and a number outside the int
                // range throws OverflowException; both return UnableToParseResponse.
                result = Convert.ToInt32(resultStr);
            }
            catch
            {
                return (ActivateViaInternetResultEnum.UnableToParseResponse);
            }

            // Maps the server's code to the enum: 1 and 2 mean success, 3 means every licence is
            // used, 0 and -1 mean the service is out, and -2 to -11 each name a specific refusal.
            // For example "-10" gives LicKeyNotExists, and any other number gives OutOfService.
            switch (result)
            {
                case 1:
                case 2: return (ActivateViaInternetResultEnum.SuccActivated);
                case 3: return (ActivateViaInternetResultEnum.DeniedAllAvalLicsUsed);
                case -1:
                case 0:
                    // exc carries the raw code, e.g. "Sorry, out of service (0)" for result 0.
                    exc = new Exception(string.Format("Sorry, out of service ({0})", result));
                    return (ActivateViaInternetResultEnum.OutOfService);
                case -2: return (ActivateViaInternetResultEnum.BadRegCode_2);
                case -3: return (ActivateViaInternetResultEnum.BadRegCode_3);
                case -4: return (ActivateViaInternetResultEnum.BadRegCode_4);
                case -5: return (ActivateViaInternetResultEnum.BadRegCode_5);
                case -6: return (ActivateViaInternetResultEnum.BadRegCode_6);
                case -7: return (ActivateViaInternetResultEnum.BadRegCode_7);
                case -10: return (ActivateViaInternetResultEnum.LicKeyNotExists);
                case -8: return (ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8);
                case -9: return (ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9);
                case -11: return (ActivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11);
                default:
                    // For an unlisted code such as 7, exc holds 7 together with the ActivationKey
                    // text, which then serves as the server's message.
                    exc = new Exception(string.Format("Sorry, out of service ({0}): Error message: {1}", result, activationKey));
                    return (ActivateViaInternetResultEnum.OutOfService);
            }

        }

        /// <summary>Results requestu na deaktivaci</summary>
        public enum DeactivateViaInternetResultEnum
        {
            /// <summary>Chybny aktivacni kod - chyba CKS</summary>
            BadActivationCode = 1,

            /// <summary>Chyba CRC reg kodu 2</summary>
            BadRegCode_2 = 12,
            /// <summary>Chyba CRC reg kodu 3</summary>
            BadRegCode_3,
            /// <summary>Chyba CRC reg kodu 4</summary>
            BadRegCode_4,
            /// <summary>Chyba CRC reg kodu 5</summary>
            BadRegCode_5,
            /// <summary>Chyba CRC reg kodu 6</summary>
            BadRegCode_6,
            /// <summary>Chyba CRC reg kodu 7</summary>
            BadRegCode_7,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_8,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_9,
            /// <summary>Pozadavek odmitnut - soft nepodporuje klic licence</summary>
            DeniedNoLicenceSetForSubjectAndLicKey_11,

            /// <summary>Pozadavek uspesne aktivovan</summary>
            SuccDeactivated = 21,
            /// <summary>Pozadavek uspesne odmitnut - PC nenalezeno (asi uz byla deaktivovna)</summary>
            DeniedNoSubjectMachineFound,

            /// <summary>Client nemohl zkontatovat lic server - neaktivuje se</summary>
            ServerUnreachable,

            /// <summary>Chyba pri komunikaci s lic serverem</summary>
            ErrorWithCommToLicServer,

            /// <summary>Nelze zpracovat odpoved serveru</summary>
            UnableToParseResponse,

            /// <summary>Licencni klic neexistuje</summary>
            LicKeyNotExists,

            /// <summary>Sluzba mimo provoz / neocekavana odpoved</summary>
            OutOfService = 99
        }

        /// <summary>Vysledky deaktivace - sluzba mimo provoz</summary>
        public static readonly HashSet<DeactivateViaInternetResultEnum> DEACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE = new HashSet<DeactivateViaInternetResultEnum>()
        {
            DeactivateViaInternetResultEnum.ServerUnreachable,
            DeactivateViaInternetResultEnum.ErrorWithCommToLicServer,
            DeactivateViaInternetResultEnum.UnableToParseResponse,
            DeactivateViaInternetResultEnum.OutOfService
        };

        /// <summary>Vysledky deaktivace - neocekavana chyba</summary>
        public static readonly HashSet<DeactivateViaInternetResultEnum> DEACTIVATION_VIA_INTERNET_RESULTS__UNEXPECTED_ERR = new HashSet<DeactivateViaInternetResultEnum>()
        {
            DeactivateViaInternetResultEnum.BadActivationCode,
            DeactivateViaInternetResultEnum.BadRegCode_2,
            DeactivateViaInternetResultEnum.BadRegCode_3,
            DeactivateViaInternetResultEnum.BadRegCode_4,
            DeactivateViaInternetResultEnum.BadRegCode_5,
            DeactivateViaInternetResultEnum.BadRegCode_6,
            DeactivateViaInternetResultEnum.BadRegCode_7,
            DeactivateViaInternetResultEnum.LicKeyNotExists,
            DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8,
            DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9,
            DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11
        };

        /// <summary>
        /// Provadi de-aktivaci z internetu
        /// </summary>
        /// <param name="actKey">Aktivacni kod</param>
        /// <param name="company">Licencant</param>
        /// <param name="email">mail</param>
        /// <param name="swInfo">souhlas se zasilanim maili s info o sw</param>
        /// <param name="businessInfo">Souhles se zasilanim merketingovych sdelei</param>
        /// <param name="exc">re.</param>
        /// <returns>re.</returns>
        public static DeactivateViaInternetResultEnum DeactivateViaInternet(
            string actKey,
            string company,
            string email,
            bool swInfo,
            bool businessInfo,
            out Exception exc)
        {
            // No null check or local key check comes before the ping here, so actKey is examined
            // only after the server has answered.
            exc = null;
            
            #region Tests

            //ping licservu
            try
            {
                AppCwlHelper.PingLicServer();
            }
            catch (Exception e)
            {
                exc = e;
                return (DeactivateViaInternetResultEnum.ServerUnreachable);
            }

            #endregion

            //pozadavek na server budez na requestu
            //http://server?deact_code={}&company={}&email={} 

            //enkoduj aktivacni kpod CRCCode CWL
            //decode first
            byte[] regBytes;
            // Turns the activation key back into reg-code bytes; if that fails, the method returns
            // BadActivationCode without calling the deactivation page.
            if (!MelvitiaLicence.ActKeyToRegCodeBytes(actKey, out regBytes))
            {
                return (DeactivateViaInternetResultEnum.BadActivationCode);
            }

            //enkoduj bhtes - same key jako v parse fci pls
            byte[] encodebytes = CwlEncoding.EncodeCWL(regBytes, MelvitiaLicence.DEACT_CODE_ENCODING_KEY);

            // The bytes, encoded with MelvitiaLicence.DEACT_CODE_ENCODING_KEY, are sent as a
            // Base32 string in deact_code.
            string code = Base32Encoding.ToString(encodebytes);

            //clean query stringy

            company = company ?? "";
            // Same preparation as in activation: null becomes empty, then each field goes through
            // Truncate(255) and CleanInvalidXmlChars.
            email = email ?? "";
            company = company.Truncate(255);
            email = email.Truncate(255);
            #region Clean XML chars

            company = MelvitiaLicence.CleanInvalidXmlChars(company);
            email = MelvitiaLicence.CleanInvalidXmlChars(email);

            #endregion

            // Built the same way as the activation request but against DECTIVATE_PAGE, with
            // deact_code in place of reg_code.
            UriBuilder uriBuilder = new UriBuilder(AppCwlHelper.LIC_SERVER + DECTIVATE_PAGE);
            uriBuilder.Port = AppCwlHelper.LIC_SERVER_PORT;
            var val = HttpUtility.ParseQueryString(uriBuilder.Query);
            val["deact_code"] = code;
            val["company"] = company;
            val["email"] = email;
            val["swinfo"] = swInfo ? "1" : "0";
            val["business_info"] = businessInfo ? "1" : "0";
            uriBuilder.Query = val.ToString();

            string resultStr = "";
            // actKeyStr receives the DeactivationKey text, which is used only in the message for
            // unknown result codes.
            string actKeyStr = "";
            try
            {


                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
                request.Method = "GET";
                request.ProtocolVersion = HttpVersion.Version11;
                request.Timeout = REQ_TIMEOUT; //[ms]


                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream s = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(s))
                using (XmlReader xmlReader = XmlReader.Create(sr))
                {
                    // The same forward-only parse as in activation, expecting
                    // DeactivateFullRegistrationResponse, DeactivationResult and DeactivationKey
                    // in that order.
                    bool zBody = xmlReader.ReadToFollowing("Envelope", @"http://schemas.xmlsoap.org/soap/envelope/");
                    if (!zBody)
                    { return (DeactivateViaInternetResultEnum.UnableToParseResponse); }
                    zBody = xmlReader.ReadToFollowing("Body", @"http://schemas.xmlsoap.org/soap/envelope/");
                    if (!zBody)
                    { return (DeactivateViaInternetResultEnum.UnableToParseResponse); }

                    bool zResult = xmlReader.ReadToFollowing("DeactivateFullRegistrationResponse", @"http://meldavia.cz/schemas/CwlDeactivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (DeactivateViaInternetResultEnum.UnableToParseResponse); }

                    zResult = xmlReader.ReadToFollowing("DeactivationResult", @"http://meldavia.cz/schemas/CwlDeactivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (DeactivateViaInternetResultEnum.UnableToParseResponse); }
                    resultStr = xmlReader.ReadString();

                    zResult = xmlReader.ReadToFollowing("DeactivationKey", @"http://meldavia.cz/schemas/CwlDeactivateFullRegistrationResponse.xsd");
                    if (!zResult)
                    { return (DeactivateViaInternetResultEnum.UnableToParseResponse); }
                    actKeyStr = xmlReader.ReadString();
                }
            }
            catch (Exception e)
            {
                // Network failures, timeouts, non-success statuses and malformed XML all end here
                // as ErrorWithCommToLicServer, with the exception in exc.
                exc = e;
                return (DeactivateViaInternetResultEnum.ErrorWithCommToLicServer);
            }

            int result = 0;
            try
            {
                // Empty, non-numeric or out-of-range text returns UnableToParseResponse.
                result = Convert.ToInt32(resultStr);
            }
            catch
            {
                return (DeactivateViaInternetResultEnum.UnableToParseResponse);
            }

            // Code 4 means deactivated and 5 means the server found no machine for the subject. 0,
            // -1 and -2 to -11 map as in ActivateViaInternet. Codes 1 to 3 are not listed here and
            // fall to OutOfService.
            switch (result)
            {
                case 4: return (DeactivateViaInternetResultEnum.SuccDeactivated);
                case 5: return (DeactivateViaInternetResultEnum.DeniedNoSubjectMachineFound);
                case -1:
                case 0:
                    exc = new Exception(string.Format("Sorry, out of service ({0})", result));
                    return (DeactivateViaInternetResultEnum.OutOfService);
                case -2: return (DeactivateViaInternetResultEnum.BadRegCode_2);
                case -3: return (DeactivateViaInternetResultEnum.BadRegCode_3);
                case -4: return (DeactivateViaInternetResultEnum.BadRegCode_4);
                case -5: return (DeactivateViaInternetResultEnum.BadRegCode_5);
                case -6: return (DeactivateViaInternetResultEnum.BadRegCode_6);
                case -7: return (DeactivateViaInternetResultEnum.BadRegCode_7);
                case -10: return (DeactivateViaInternetResultEnum.LicKeyNotExists);
                case -8: return (DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_8);
                case -9: return (DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_9);
                case -11: return (DeactivateViaInternetResultEnum.DeniedNoLicenceSetForSubjectAndLicKey_11);
                default:
                    // For an unlisted code, exc holds the number together with the DeactivationKey
                    // text as the server's message.
                    exc = new Exception(string.Format("Sorry, out of service ({0}): Error message: {1}", result, actKeyStr));
                    return (DeactivateViaInternetResultEnum.OutOfService);
            }

        }
      
        #endregion

        #region Informace serveru

        #region Ping

        /// <summary>Ping na hlavni licencni server</summary>
        public static void PingLicServer()
        {
            // Requests the root of the configured server on the configured port; reaching it with
            // a success status is all that counts.
            UriBuilder uriBuilder = new UriBuilder(AppCwlHelper.LIC_SERVER);
            uriBuilder.Port = AppCwlHelper.LIC_SERVER_PORT;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            request.Method = "GET";
            request.ProtocolVersion = HttpVersion.Version11;
            // PING_TIMEOUT limits the wait; a timeout reaches the caller as a WebException.
            request.Timeout = PING_TIMEOUT; //[ms]

            // The response is disposed at once without being read, which releases the connection.
            // Failures are not caught here, so both callers wrap this call in a try and map any
            // exception to ServerUnreachable.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
            }
        }

        #endregion

        #endregion
    }
}
