using Melvitia.Configuration.Types.ULogger;
namespace Melvitia.Configuration.Types
{
	public class CableCorrectionProbeData
	{
		public CableCorrectionProbeEnum ID { get; set; }

		public string Description { get; set; }

		public float Resistance { get; set; }

		public float CrossSection { get; set; }

		public byte CableLength { get; set; }

		public int MeasRangeMin { get; set; }

		public int MeasRangeMax { get; set; }
		
        /// <summary>
        /// Info gives the same text as ToString, so a binding on Info shows the Description; a null
        /// Description gives null here.
        /// </summary>
        public string Info { get { return ToString(); } }

        public override string ToString()
        {
            return this.Description;
        }
    }
}
