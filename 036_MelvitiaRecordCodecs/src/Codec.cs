using System.Collections.Generic;
using Melvitia.Errors;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Základ dekodérů záznamu: binární data záznamu a konfigurace -> RecordData a chybová hlášení
    /// </summary>
    public abstract class Codec
    {
        // Binární data v podobě, v jaké je dal přenosový protokol
        protected byte[] rawData, rawConfig, rawRecInfo;

        // Index, od kterého se dekódují binární data
        protected int rawDataIndex;

        // Indexy záhlaví jednotlivých stránek v poli rawData
        protected List<int> pageIndexes;

        // Poslední záznam byl ukončen klávesnicí nebo komunikací
        protected bool lastRecordTerminated;

        // Dekódovaná data
        public RecordData RecordData { get; protected set; }

        // Chybové stavy dekodéru
        public List<ErrorReport> ErrorReports { get; protected set; }

        protected Codec(byte[] rawData, byte[] rawConfig, byte[] rawRecInfo)
        {
            this.rawData = rawData;
            this.rawConfig = rawConfig;
            this.rawRecInfo = rawRecInfo;
            pageIndexes = new List<int>();
            RecordData = new RecordData();
            ErrorReports = new List<ErrorReport>();
        }

        // Dekóduje data předaná konstruktoru; vrací true, když dekodér nenašel žádnou chybu
        public abstract bool Decode();

        // Zjistí počet nastavených bitů ve 16-ibitové hodnotě (počet 1-ek ve 16-bit.hodnotě)
        public static int CountBits(ushort value)
        {
            int result = 0;
            while (value != 0)
            {
                result++;
                value &= (ushort)(value - 1);
            }
            return result;
        }

        // Vrací řetězec s chybami oddělenými čárkou, vhodný pro výpis do logu
        public string ErrorReportsToString()
        {
            string s = "";
            foreach (ErrorReport er in ErrorReports) { s += string.Format(Resources.StrLocal.FmtRecordCodecsErrorCodeToString, er.ErrorCode, er.Position); }
            if (s.Length > 2) { return s.Substring(0, s.Length - 2); }
            return s;
        }
    }
}
