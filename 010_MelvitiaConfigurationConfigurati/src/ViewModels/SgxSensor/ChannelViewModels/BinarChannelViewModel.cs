/*
 * Supplies the labels of a binary-input channel: the name of the input type, the electrical
 * meaning of the two logic levels (contact connected or disconnected, or voltage low or high), and
 * the state names chosen by BinarStateHi and BinarStateLo from the ranges model. A handler on the
 * channel model's PropertyChanged raises the matching label changes, so the view refreshes when
 * the type or a state index changes. A failed lookup yields an empty string or "---" instead of
 * throwing.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.ComponentModel;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    /// <summary>
    /// 
    /// View-Model pro binární vstup.
    /// 
    /// </summary>
    public class BinarChannelViewModel : ChannelViewModel
    {
        #region Private members

        /// <summary>
        /// Root menu view model cast to the SGX type; it is null if a different root type is passed
        /// in.
        /// </summary>
        SgxSensorMenuMainVM mmvm;

        #endregion
        #region Public members

        /// <summary>
        /// Popisek typu vstupu.
        /// </summary>
        public string SumBinarTypeInfo
        {
            // Returns an empty string when the input type has no entry in the ranges table.
            get
            {
                string res = string.Empty;
                if (!rangesModel.BinarInputTypeValues.TryGetValue(ChanConf.BinaryInputType, out res))
                {
                    return string.Empty;
                }
                return res;
            }
        }
        ///<summary>
        /// Popisek pro logický stav.
        ///</summary>
        public string BinarStateLogical0ConnectedOnDescription
        {
            // Any type other than contact falls through to the voltage wording.
            get
            {
                //if type is contact
                if (ChanConf.BinaryInputType.Equals(BinaryInputTypeEnum.contact))
                {
                    return Resources.StrLocal.BinTypeDescContactConnected;
                }
                //type is voltage
                return Resources.StrLocal.BinTypeDescVoltageLow;
            }
        }

        ///<summary>
        /// Popisek pro logický stav.
        ///</summary>
        public string BinarStateLogical1DisconnectedOffDescription
        {
            // Same split as the logic-0 label: contact gives the disconnected text, and every
            // other type gives voltage high.
            get
            {
                if (ChanConf.BinaryInputType.Equals(BinaryInputTypeEnum.contact))
                {
                    return Resources.StrLocal.BinTypeDescContactDisconnected;
                }
                return Resources.StrLocal.BinTypeDescVoltageHigh;
            }
        }

        ///<summary>
        /// Popisek pro index stavu.
        ///</summary>
        public string BinarStateHiDescription
        {
            // "---" marks a state index that has no name in BinarStatesList.
            get
            {
                string desc;
                if (!rangesModel.BinarStatesList.TryGetValue(ChanConf.BinarStateHi, out desc))
                {
                    return "---";
                }
                return desc;
            }
        }
        ///<summary>
        /// Popisek pro index stavu.
        ///</summary>
        public string BinarStateLoDescription
        {
            get
            {
                string desc;
                if (!rangesModel.BinarStatesList.TryGetValue(ChanConf.BinarStateLo, out desc))
                {
                    return "---";
                }
                return desc;
            }
        }

        #endregion


        /// <summary>
        /// Reaguje na změny ve vlastnostech v datovém modelu (kanál).
        /// </summary>
        private void PropChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // A type change raises all five labels; a change to either state index refreshes only
            // its own name.
            switch (e.PropertyName)
            {
                case nameof(ChanConf.BinaryInputType):
                    OnPropertyChanged(nameof(BinarStateLogical0ConnectedOnDescription));
                    OnPropertyChanged(nameof(BinarStateLogical1DisconnectedOffDescription));
                    OnPropertyChanged(nameof(BinarStateHiDescription));
                    OnPropertyChanged(nameof(BinarStateLoDescription));
                    OnPropertyChanged(nameof(SumBinarTypeInfo));
                    break;
                case nameof(ChanConf.BinarStateHi):
                    OnPropertyChanged(nameof(BinarStateHiDescription));
                    break;
                case nameof(ChanConf.BinarStateLo):
                    OnPropertyChanged(nameof(BinarStateLoDescription));
                    break;
                default:
                    break;
            }
        }
        public BinarChannelViewModel(ChannelSgxSensor aChan, ConfigurationSgxSensor aConf, ConfMenuMainVM aRootMainMenuVM, SgxSensorConfCommonVM aParentVM) : base(aChan, aConf, aRootMainMenuVM, aParentVM)
        {
            // The subscription makes the channel model hold a reference to this view model for as
            // long as it lives.
            mmvm = aRootMainMenuVM as SgxSensorMenuMainVM;
            ChanConf.PropertyChanged += PropChangedEventHandler;
        }
    }
}
