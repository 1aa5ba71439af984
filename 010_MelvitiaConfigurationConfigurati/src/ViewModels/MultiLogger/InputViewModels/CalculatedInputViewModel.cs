/*
 * Backs the screen that adds a calculated channel to the device held in DataML.
 * AddCalcChannelCommand opens the screen: it switches the shared Inputs state to addCalc, makes
 * this object the actual input and queues formula 32. Choosing a formula swaps the settings panel.
 * Reading ChannelsSelection or TRHInputs builds the picker lists and also updates CanFinnish, the
 * warning visibilities and the default selections. FinnishCommand builds the channel and its
 * Recalculation, adds it to DataML.Channels and to the inherited channel list, then returns to the
 * list state; the last two methods keep calculated channels in step when a measuring channel they
 * use goes away.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelsViewModel;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.InputViews.CalculatedSettingsPnls;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.InputViewModels
{
    class CalculatedInputViewModel: InputViewModel
    {
        
        #region Properties

        private bool canFinnish;
        /// <summary>
        /// Written by the ChannelsSelection and TRHInputs getters from whether their lists are
        /// empty; the constructor starts it at true before any list is read.
        /// </summary>
        public bool CanFinnish
        {
            get { return canFinnish; }
            set
            {
                if (value != canFinnish)
                {
                    canFinnish = value;
                    OnPropertyChanged();
                }
            }
        }

        private byte selectedFormula;
        private Dictionary<byte, string> formulas;
        private UserControl formulaSettingsContent;
        /// <summary>
        /// Внутренний контент для выбранной формулы расчетного канала
        /// </summary>
        public UserControl FormulaSettingsContent
        {
            get { return formulaSettingsContent; }
            set
            {
                if (value != formulaSettingsContent)
                {
                    formulaSettingsContent = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Справочник доступных формул для добавления
        /// </summary>
        public Dictionary<byte, string> Formulas { get { return formulas; } }
        /// <summary>
        /// Выбранная формула для добавления
        /// </summary>
        public byte SelectedFormula
        {
            get { return selectedFormula; }
            set
            {
                // The panel is rebuilt only when the value changes, so choosing the same formula
                // again keeps the existing panel and whatever was typed into it.
                if(selectedFormula != value)
                {
                    selectedFormula = value;
                    OnPropertyChanged();
                    // Values 48 to 50 all share CommomFormulaPnl, which receives the value itself;
                    // 32 and 33 get their own panels; any other value leaves the previous panel
                    // shown.
                    if (value > 47 && value < 51)
                    {
                        FormulaSettingsContent = new CommomFormulaPnl(value);
                    }
                    if (value == 32)
                        FormulaSettingsContent = new DifferenceSettingsPnl();
                    if (value == 33)
                        FormulaSettingsContent = new DewPointDifferenceSettingsPnl();
                }
            }
        }

        private byte selectedChannel1;
        /// <summary>
        /// Выбранный первый канал (для расчета формулы)
        /// </summary>
        public byte SelectedChannel1
        {
            get { return selectedChannel1; }
            set
            {
                if(value != selectedChannel1)
                {
                    selectedChannel1 = value;
                    OnPropertyChanged();
                }
            }
        }

        private byte selectedChannel2;
        /// <summary>
        /// Выбранный второй канал (для расчета формулы)
        /// </summary>
        public byte SelectedChannel2
        {
            get { return selectedChannel2; }
            set
            {
                if (value != selectedChannel2)
                {
                    selectedChannel2 = value;
                    OnPropertyChanged();
                }
            }
        }

        private byte selectedInput;
        /// <summary>
        /// Входящий канал для формул расчета точки росы
        /// </summary>
        public byte SelectedInput
        {
            get { return selectedInput; }
            set
            {
                if (value != selectedInput)
                {
                    selectedInput = value;
                    OnPropertyChanged();
                }
            }
        }

        private float koefC;
        /// <summary>
        /// Свободный коэффициент из формулы
        /// </summary>
        public float KoefC
        {
            get { return koefC; }
            set
            {
                if(value != koefC)
                {
                    koefC = value;
                    OnPropertyChanged();
                }
            }
        }

        private float koefB;
        /// <summary>
        /// Второй коэффициент из формулы
        /// </summary>
        public float KoefB
        {
            get { return koefB; }
            set
            {
                if(value != koefB)
                {
                    koefB = value;
                    OnPropertyChanged();
                }
            }
        }

        private float koefA;
        /// <summary>
        /// Главный коэффициент из формулы
        /// </summary>
        public float KoefA
        {
            get { return koefA; }
            set
            {
                if(value != koefA)
                {
                    koefA = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Выбор канала для расчета
        /// </summary>
        public Dictionary<byte, string> ChannelsSelection
        {
            get
            {
                Dictionary<byte, string> selection = new Dictionary<byte, string>();
                // Only channels with Measuring set are offered, keyed by channel number, so
                // channel 3 described as "Air" appears as "CH3 Air".
                foreach(var ch in DataML.Channels.Where(w=>w.Measuring))
                {
                    selection.Add(ch.Number, String.Format("CH{0} {1}", ch.Number, ch.Description));
                }
                // Reading this list has side effects: every read re-runs
                // SetDefaultSelectedChannels, which overwrites both channel picks with the
                // defaults.
                CanFinnish = selection.Count > 0 ? true : false;
                SetDefaultSelectedChannels();
                VisibleWarningChannelsExist = selection.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
                return selection;
            }
        }

        /// <summary>
        /// Список возможных входящих каналов для TR/F1002 
        /// </summary>
        public Dictionary<byte, string> TRHInputs
        {
            get
            {
                Dictionary<byte, string> inputs = new Dictionary<byte, string>();
                // Only inputs whose probe DataValue is 18 are offered, and SetDefaultSelectedInput
                // picks the first such input by the same test.
                foreach (var i in DataML.Inputs.Where(w => w.Probe.DataValue == 18))
                {
                    // The label adds one to the number while the key keeps the raw value, so an
                    // input with Number 0 shows as "IN1" but is stored as 0.
                    inputs.Add(i.Number, String.Format("IN{0} {1}", (i.Number + 1), i.Description));
                }
                VisibleWarningDewDiff = inputs.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                // ChannelsSelection is read here and sets CanFinnish itself, so this line runs
                // last and decides: finishing needs at least one matching input and at least one
                // measuring channel.
                CanFinnish = inputs.Count > 0 && ChannelsSelection.Count > 0 ? true : false;
                SetDefaultSelectedInput();
                return inputs;
            }
        }

        private Visibility visibleWarningDewDiff;
        /// <summary>
        /// Видимость предупреждения против отсутствия входов TR/TH/TRH для точки росы
        /// </summary>
        public Visibility VisibleWarningDewDiff
        {
            get { return visibleWarningDewDiff; }
            set
            {
                if (value != visibleWarningDewDiff)
                {
                    visibleWarningDewDiff = value;
                    OnPropertyChanged();
                }
            }
        }

        private Visibility visibleWarningChannelsExist;
        /// <summary>
        /// Видимость предупреждения против отсутствии измерительных каналов
        /// </summary>
        public Visibility VisibleWarningChannelsExist
        {
            get { return visibleWarningChannelsExist; }
            set
            {
                if (value != visibleWarningChannelsExist)
                {
                    visibleWarningChannelsExist = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        public CalculatedInputViewModel(MultiLoggerMenuMainVM rootMainViewModel)
            :base(rootMainViewModel)
        {
            // Set on the field, so no change notification is raised while the object is being
            // built.
            canFinnish = true;

            // The same table later supplies the Quantity text in NewCalcChannel, so every
            // selectable formula key has a matching name there.
            formulas = MultiloggerDataTables.GetCalculatedChannelType();

            initCommands();

            // Defaults A = 1, B = 1, C = 0 are written to the fields directly, before any view is
            // bound.
            koefA = 1;
            koefB = 1;
            koefC = 0;
        }

        #region Commands

        public RelayCommand AddCalcChannelCommand { get; private set; }
        public RelayCommand FinnishCommand { get; private set; }

        private void initCommands()
        {
            AddCalcChannelCommand = new RelayCommand(o =>
            {
                // All of the work is the first delegate passed to DataML.FuncIsEditMode; the
                // second delegate is empty.
                DataML.FuncIsEditMode(() =>
                {
                    // With 16 or more measuring channels the screen is not opened;
                    // Input_Init_LotOfChannels receives 17 and the command stops.
                    if (DataML.Channels.Count(w => w.Measuring) > 15)
                    {
                        RootMultiLoggerMainVM.Input_Init_LotOfChannels(17);
                        return;
                    }
                    // Queued on the main dispatcher, so the formula and its panel are set after
                    // the state switch below has run.
                    RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SelectedFormula = 32;
                    }));
                    RootMultiLoggerMainVM.Inputs.State = InputsStateEnum.addCalc;
                    RootMultiLoggerMainVM.Inputs.ActualInput = this;
                    // Seeds both channel picks before the user sees the screen.
                    SetDefaultSelectedChannels();
                }, () => { });
            });

            FinnishCommand = new RelayCommand(o =>
            {
                NewCalcChannel(o);
            });
        }

        /// <summary>
        /// Добавляет расчетный канале в прибор
        /// </summary>
        public void NewCalcChannel(object param)
        {
            // Takes the lowest channel number from 1 not used by a measuring channel; with
            // measuring channels 1, 2 and 4 the loop stops at 3, and with 1 to 16 all used it
            // stops at 17.
            byte chNum = 1;
            while (chNum < 17 && DataML.Channels.FirstOrDefault(w => w.Measuring && w.Number == chNum) != null)
                chNum++;

            // Channel numbers are stored less one, so picks 2 and 5 give ChannelX 1 and ChannelY
            // 4; RemoveChannelWithChannelInSettings and ContainsBySettings compare against Number
            // - 1 to match this.
            Recalculation recalc = new Recalculation(DataML)
            {
                Enabled = true,
                ChannelX = (byte)(selectedChannel1 - 1),
                ChannelY = (byte)(selectedChannel2 - 1),
                KoeficientA = this.koefA,
                KoeficientB = this.koefB,
                KoeficientC = this.koefC,
            };

            byte input = 0;
            // The dew-point formula takes its input from SelectedInput and sets ChannelY to 255
            // instead of the second channel; the other two match methods skip the ChannelY test
            // for type 33.
            if (selectedFormula == 33)
            {
                input = SelectedInput;
                recalc.ChannelY = 255; 

            }
            else
            {
                // Other formulas reuse the input of the first chosen channel; if no channel has
                // that number, input stays 0.
                var ch1 = DataML.Channels.FirstOrDefault(w => w.Number == selectedChannel1);
                if (ch1 != null)
                    input = ch1.Input;
            }
            // The new channel gets the description "DIF", the chosen formula as its type and user
            // calibration switched off.
            var ch = new ChannelMultilogger(chNum, DataML)
            {
                Input = input,
                Description = "DIF",
                Type = new ChannelType(DataML)
                {
                    DataValue = this.SelectedFormula,
                },
                Recalculation = recalc,
                UserCalibration = new UserCalibration(DataML)
                {
                    Enabled = false
                }
            };
            // The channel is added to the device data before its view model is created around it.
            DataML.Channels.Add(ch);
            var vm = new ChannelViewModel(RootMultiLoggerMainVM, ch, this);
            vm.IsCalculated = true;
            vm.UseDefault = true;
            // Uses First, so selectedFormula must be a key of the formula table or this line
            // throws.
            vm.Quantity = MultiloggerDataTables.GetCalculatedChannelType().First(w => w.Key == selectedFormula).Value;
            // IsSet is raised before AddChannel puts the view model in the inherited list, and the
            // state then returns to list.
            IsSet = true;
            this.AddChannel(vm);
            RootMultiLoggerMainVM.Inputs.State = InputsStateEnum.list;
        }

        /// <summary>
        /// Устанавливает каналы, берет первый канал, если нельзя взять следующим (в случае одного канала берет его во вторую формулу)
        /// </summary>
        public void SetDefaultSelectedChannels()
        {
            // Without any measuring channel both picks keep their previous values.
            if (DataML.Channels.Count(w => w.Measuring) > 0)
            {
                SelectedChannel1 = DataML.Channels.First(w => w.Measuring).Number;
                // With measuring channels 2 and 5 the picks become 2 and 5; with only channel 3,
                // both picks become 3.
                if (DataML.Channels.Where(w => w.Measuring).Count() > 1)
                    SelectedChannel2 = DataML.Channels.First(w => w.Measuring && w.Number != SelectedChannel1).Number;
                else
                    SelectedChannel2 = SelectedChannel1;
            }
        }

        /// <summary>
        /// Устанавливает дефолтный входящий канал для формул расчета точки росы
        /// </summary>
        public void SetDefaultSelectedInput()
        {
            // Writes the field directly, so no change notification is raised; if no input has
            // DataValue 18, the previous selection stays.
            var input = DataML.Inputs.FirstOrDefault(i => i.Probe.DataValue == 18);
            if(input != null)
                selectedInput = input.Number;
        }

        /// <summary>
        /// Удаляет расчетные каналы из внутреннего списка InputViewModel по переданному каналу из сеттингов (при удалении измерительного канала, меняющего его нумерацию)
        /// </summary>
        /// <param name="channelInSettings">Измерительный канал, меняющий своё положение</param>
        public void RemoveChannelWithChannelInSettings(ChannelViewModel channelInSettings)
        {
            List<ChannelViewModel> channelsToDelete = new List<ChannelViewModel>();
            lock (lockerChannels)
            {
                foreach (var ch in channels)
                {
                    // Removing measuring channel 4 gives chr - 1 = 3, which matches any calculated
                    // channel with ChannelX 3, or with ChannelY 3 unless its type is 33.
                    int chr = channelInSettings.ChannelData.Number;
                    if (ch.ChannelData.Recalculation.ChannelX == chr - 1 ||
                        (ch.ChannelData.Type.DataValue != 33 && ch.ChannelData.Recalculation.ChannelY == chr - 1))
                        channelsToDelete.Add(ch);
                }
            }
            // Matches are collected under the lock first and removed afterwards, so channels is
            // not changed while it is being enumerated and RemoveChannel runs outside the lock.
            foreach (var ch in channelsToDelete)
                RemoveChannel(ch);
        }

        /// <summary>
        /// Проверяет содержит ли входящий список расчетных каналов какие долбо-канала которые вхлдят в формулу расчетного (не обращая внимание на измерительные каналы из сеттингов)
        /// </summary>
        /// <param name="channel">Измерительный канал для проверки</param>
        public bool ContainsBySettings(ChannelViewModel channel)
        {
            bool result = false;
            lock (lockerChannels)
            {
                // Uses the same match rule as RemoveChannelWithChannelInSettings, so it is true
                // exactly when that method would delete at least one calculated channel.
                result = channels.FirstOrDefault(w => w.ChannelData.Recalculation.ChannelX == (channel.ChannelData.Number - 1) ||
                    (w.ChannelData.Type.DataValue != 33 && w.ChannelData.Recalculation.ChannelY == (channel.ChannelData.Number - 1))) != null;
            }
            return result;
        }
        #endregion
    }
}
