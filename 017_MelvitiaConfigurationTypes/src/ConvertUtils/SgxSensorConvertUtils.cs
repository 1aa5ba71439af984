using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Types.Cloud.Configuration;
using Melvitia.Types.Cloud.Configuration.SgxSensor;
using System;

namespace Melvitia.Configuration.Types.ConvertUtils
{
    /// <summary>
    /// Методы для конвертации конфигурации сенсора просадки из формата Melvitia Vision
    /// в формат, используемый в сервисах Melvitia Cloud
    /// </summary>
    public static class SgxSensorConvertUtils
    {
        public static SgxSensorConfigurationPatchVM ConvertConfVisionToConfCloud(ConfigurationSgxSensor confVision)
        {
            var confCloud = new SgxSensorConfigurationPatchVM();

            confCloud.SendingInterval = (int)confVision.MsgSendingInterval;

            if(confVision.Channels.Exists(ch => ch.Type == SgxSensorChannelTypeEnum.pressure))
            {
                // Так как эта плата не версии SensoineX на LPC11Uxx, то имеется выделеный канал атмосферного давления
                confCloud.CorrectionPress = confVision.PressureCorrection;
            }
            else
            {
                // Так как эта плата версии SensoineX на LPC11Uxx, то смещение давления пишется в атм. давление
                confCloud.AtmosphericPress = confVision.PressureCorrection;
            }

            foreach (ChannelSgxSensor channel in confVision.Channels)
            {
                var chCloud = new ChannelConfigurationVM();
                chCloud.Enabled = channel.Recording;
                if (channel.IsBinar)
                {
                    chCloud.BinInputType = (int)channel.BinaryInputType;
                    chCloud.BinModeH = (int)channel.BinarStateHi;
                    chCloud.BinModeL = (int)channel.BinarStateLo;
                    chCloud.SuppressChanges = channel.SuppressInputChangesSending ? 1 : 0;
                }

                int alarmNumber = 1;
                foreach (AlarmSgxSensor alarm in channel.Alarms)
                {
                    var alarmCloud = new AlarmConfigurationVM();
                    alarmCloud.Enabled = alarm.Enabled;
                    alarmCloud.Delay = (int)alarm.Delay;
                    alarmCloud.Direction = (int)alarm.Direction;
                    alarmCloud.Hysteresis = (int)alarm.Hysteresis;
                    alarmCloud.Limit = alarm.Limit;

                    chCloud.Alarms.Add(alarmNumber, alarmCloud);
                    alarmNumber++;
                }

                confCloud.Channels.Add((int)channel.Number, chCloud);
            }

            return confCloud;
        }
    }
}
