/*
 * Lists the states a float can take: a plain value, either infinity, NaN, error or mark.
 */
namespace EvdaVan.ConvertUtils
{


    public enum MSPFloatStateEnum
    {
        value,
        positiveINF,      
        negativeINF,      
        naN,              
        error,         
        mark
    }


}
