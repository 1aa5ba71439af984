/*
 * Converts between a mask string and a bool that says whether it is 255.255.255.255. Going back,
 * false picks a default mask by address class, taken from the IP passed as the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;
using Melvitia.Turtle.ControlLibrary.Constants;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class IPAddressToStandardNetMaskBoolConvertor : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string) value == StrConst.FixIPBroadcast;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool) value)
                return StrConst.FixIPBroadcast;
            else
            {
                IPAddress ipAdd = new IPAddress(new byte[] {0, 0, 0, 0});
                if (IPAddress.TryParse((string) parameter, out ipAdd))
                {
                    byte[] adBytes = ipAdd.GetAddressBytes();

                    if (adBytes[0] < 127)
                        return StrConst.FixIPMask1;
                    else if (adBytes[0] > 127 && adBytes[0] < 192)
                        return StrConst.FixIPMask2;
                }
            }

            return StrConst.FixIPMask3;
        }
    }
}
