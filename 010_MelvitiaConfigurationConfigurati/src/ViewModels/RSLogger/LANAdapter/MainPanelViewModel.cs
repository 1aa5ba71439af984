/*
 * Holds the six LAN adapter settings panels in one ordered list and drives them together: loading,
 * storing, validity and which single panel is selected. The list order (General, Ethernet,
 * Security, SMTP, SNMP, Communication) sets the order in which panels read and write the
 * configuration. It also sets the priority for the default selection. After a load, the first
 * panel whose IsVisible is true becomes selected and every other panel is deselected.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public class MainPanelViewModel : Melvitia.GUICompoment.MVVMCommon.ViewModelBase
    {
        /// <summary>
        /// Filled once in the constructor. Every loop below and IsValid go through this list, so a
        /// panel left out of it is not loaded, stored, checked or selectable.
        /// </summary>
        private List<BasePanelViewModel> panelList;

        /// <summary>
        /// Example: if GeneralPanel reports IsVisible false and EthernetPanel true, Ethernet is
        /// selected and the other five are cleared. If no panel is visible, none ends up selected.
        /// </summary>
        private void SelectFirstVisiblePanel()
        {
            bool firstVisibleFounded = false;
            for (int index = 0; index < this.panelList.Count; index++)
            {
                BasePanelViewModel panel = this.panelList[index];
                if (!firstVisibleFounded && panel.IsVisible)
                {
                    firstVisibleFounded = true;
                    panel.IsSelected = true;
                }
                else
                {
                    panel.IsSelected = false;
                }
            }
        }

        public string RealDeviceIP
        {
            // Forwards to the Ethernet panel, which holds the address.
            get { return EthernetPanel.RealDeviceIP; }
            set { EthernetPanel.RealDeviceIP = value; }
        }

        public GeneralPanelViewModel GeneralPanel { get; private set; }

        public EthernetPanelViewModel EthernetPanel { get; private set; }

        public SecurityPanelViewModel SecurityPanel { get; private set; }

        public SMTPPanelViewModel SMTPPanel { get; private set; }

        public SNMPPanelViewModel SNMPPanel { get; private set; }

        public CommunicationPanelViewModel CommunicationPanel { get; private set; }

        public Melvitia.GUICompoment.MVVMCommon.RelayCommand SelectPanelCommand { get; private set; }

        public bool IsValid
        {
            // True only when all six panels report valid. Panels cache their validity from their
            // indexer checks, so this reflects the last checks made.
            get { return panelList.All(a => a.IsValid); }
        }

        public MainPanelViewModel()
        {
            panelList = new List<BasePanelViewModel>();

            GeneralPanel = new GeneralPanelViewModel();
            EthernetPanel = new EthernetPanelViewModel();
            SecurityPanel = new SecurityPanelViewModel();
            SMTPPanel = new SMTPPanelViewModel();
            SNMPPanel = new SNMPPanelViewModel();
            CommunicationPanel = new CommunicationPanelViewModel();


            this.panelList.Add(GeneralPanel);
            this.panelList.Add(EthernetPanel);
            this.panelList.Add(SecurityPanel);
            this.panelList.Add(SMTPPanel);
            this.panelList.Add(SNMPPanel);
            this.panelList.Add(CommunicationPanel);

            // Selection compares references, so only the panel passed as the command parameter is
            // selected. Any other parameter, including null, clears all six.
            this.SelectPanelCommand = new Melvitia.GUICompoment.MVVMCommon.RelayCommand(o =>
            {
                foreach (var panel in this.panelList)
                {
                    panel.IsSelected = ((object)panel == o);
                }
                return;
            });
        }

        public void LoadViewModelDataFromConfig(Types.XPortFlash.Configuration config)
        {
            foreach (BasePanelViewModel panel in this.panelList)
            {
                panel.LoadDataFrom(config);
            }

            // Selection runs after every panel has loaded, because IsVisible depends on the
            // support flags set during loading.
            SelectFirstVisiblePanel();
        }

        public void StoreViewModelDataToConfig(Types.XPortFlash.Configuration config)
        {
            foreach (BasePanelViewModel panel in this.panelList)
            {
                panel.StoreDataTo(config);
            }
        }
    }
}
