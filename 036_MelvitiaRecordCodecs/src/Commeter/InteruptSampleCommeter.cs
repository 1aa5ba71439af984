/*
 * Describes one interrupt sample of an RSLogger alarm channel and turns its cause into display
 * text. The start time is stored in its own property, while EndDateTime reads and writes the
 * inherited DateTime, so setting either end time changes the other. Reason is computed on each
 * read: it passes the stored cause to InterruptHelper.GetCauseInfo. That method looks the cause up
 * in a static dictionary of localized resource strings, one per declared enum member, and returns
 * the unknown-cause string when no entry exists.
 */
using System;
using Melvitia.RecordCodecs.Common;


namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Отсчет тревожного канала RSLogger
    /// </summary>
    public class InterruptSampleCommeter: SampleCommeter
    {
        
        /// <summary>
        /// Дата/Время начала прерывания
        /// </summary>
        public DateTime BeginDateTime { get; set; }

        /// <summary>
        /// Дата/Время окончания прерывания
        /// </summary>
        public DateTime EndDateTime { get { return DateTime; } set { DateTime = value; } }

        /// <summary>
        /// Причина прерывания
        /// </summary>
        public string Reason { get { return InterruptHelper.GetCauseInfo(cause); } }

        /// <summary>
        /// Backing field for Cause; enums default to zero, so a new sample holds binary and Reason
        /// shows the binary-input text until Cause is set.
        /// </summary>
        private InterruptCauseEnum cause;
        /// <summary>
        /// Причина прерывания
        /// </summary>
        public InterruptCauseEnum Cause
        {
            // Reason reads this same field, so a new Cause shows up in Reason on its next read
            // with no extra step.
            get { return cause; }
            set
            {
                if (cause == value)
                    return;
                cause = value;
            }
        }


        /// <summary>
        /// Тип
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }

        /// <summary>
        /// Конструктор
        /// </summary>
        public InterruptSampleCommeter(): base() { }
    }

    /// <summary>
    /// Вспомогательный класс
    /// </summary>
    public static class InterruptHelper
    {
        /// <summary>
        /// Получить текстовую информацию по базе
        /// </summary>
        /// <param name="aCauseID">Код причины</param>
        /// <returns>Текстовое описание выбранной пары</returns>
        public static string GetCauseInfo(InterruptCauseEnum aCauseID)
        {
            // A value with no dictionary entry, such as (InterruptCauseEnum)42 cast from a raw
            // integer, goes to the else branch and yields the unknown-cause text rather than
            // throwing.
            if (items.ContainsKey(aCauseID))
            {
                string aCauseInfo;
                if (items.TryGetValue(aCauseID, out aCauseInfo))
                    return aCauseInfo;
                else
                    return Melvitia.RecordCodecs.Resources.StrLocal.FixInterruptCauseUnknown;
            }
            else
                return Melvitia.RecordCodecs.Resources.StrLocal.FixInterruptCauseUnknown;
        }
        /// <summary>
        /// Словарь причин прерываниq
        /// </summary>
        private static System.Collections.Generic.Dictionary<InterruptCauseEnum, string> items = new System.Collections.Generic.Dictionary<InterruptCauseEnum, string>() { 
            {InterruptCauseEnum.binary, RecordCodecs.Resources.StrLocal.FixInterruptCauseBinary }, 
            {InterruptCauseEnum.configuration, RecordCodecs.Resources.StrLocal.FixInterruptCauseConfiguration }, 
            {InterruptCauseEnum.magnet, RecordCodecs.Resources.StrLocal.FixInterruptCauseMagnet }, 
            {InterruptCauseEnum.externalSignal, RecordCodecs.Resources.StrLocal.FixInterruptCauseExternalSignal }, 
            {InterruptCauseEnum.communication, RecordCodecs.Resources.StrLocal.FixInterruptCauseCommunication }, 
            {InterruptCauseEnum.lowBattery, RecordCodecs.Resources.StrLocal.FixInterruptCauseLowBattery }, 
            {InterruptCauseEnum.deviceTurnOff, RecordCodecs.Resources.StrLocal.FixInterruptCauseDeviceTurnOff }, 
            {InterruptCauseEnum.counterOverflow, RecordCodecs.Resources.StrLocal.FixInterruptCauseCounterOverflow }, 
            {InterruptCauseEnum.alarmEnd, RecordCodecs.Resources.StrLocal.FixInterruptCauseAlarmEnd }, 
            {InterruptCauseEnum.fullMemory, RecordCodecs.Resources.StrLocal.FixInterruptCauseFullMemory } 
        };
    }
}
