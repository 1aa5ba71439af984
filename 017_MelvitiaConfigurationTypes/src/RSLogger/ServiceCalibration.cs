namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// Holds the service calibration constants and the two reference points with their raw ADC
    /// readings; every value starts at zero, so K and Q stay zero until set.
    /// </summary>
    public class ServiceCalibration
    {
        public double ConstK { get; set; }
        public double ConstQ { get; set; }
        public double PointUpper { get; set; }
        public double PointBottom { get; set; }
        public int ADCForUpperPoint { get; set; }
        public int ADCForBottomPoint { get; set; }
        public int ADCReferenceForUpperPoint { get; set; }
        public int ADCReferenceForBottomPoint { get; set; }

        public ServiceCalibration()
        {
            ConstK = 0;
            ConstQ = 0;
            PointUpper = 0;
            PointBottom = 0;
            ADCForUpperPoint = 0;
            ADCForBottomPoint = 0;
            ADCReferenceForUpperPoint = 0;
            ADCReferenceForBottomPoint = 0;
        }
    }
}
