using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;


namespace Melvitia.Configuration.ConfigurationGUI.UserControls
{
    /// <summary>
    /// View model for users list (in users grid)
    /// </summary>
    public class UsersListViewModel : ViewModelBase
    {
		/// <summary>
		/// Add new user
		/// </summary>
		public RelayCommand UserAddCommand { get; private set; }

		/// <summary>
		/// Remove selected user
		/// </summary>
		public RelayCommand UserRemoveCommand { get; private set; }

		/// <summary>
		/// Properties of selected user(password setup etc)
		/// </summary>
		public RelayCommand UserPropertiesCommand { get; private set; }

		/// <summary>
		/// Export list of users
		/// </summary>
		public RelayCommand UserListExportCommand { get; private set; }

		/// <summary>
		/// Import list of users
		/// </summary>
		public RelayCommand UserListImportCommand { get; private set; }

        /// <summary>
        /// Current data, what user editing (Configuration.Users)
        /// </summary>
		List<User> data;

        #region data properties

        /// <summary>
        /// Current data, what user editing
        /// </summary>
		public List<User> Data { get { return data; } set { data = value; OnPropertyChanged("Data"); } }


        #endregion

        /// <summary>
        /// Fill all comands in class with event-functions
        /// </summary>
		void InitCommands()
		{
			//command initializations
			UserAddCommand = new RelayCommand(UserAddAction);
			UserRemoveCommand = new RelayCommand(UserRemoveAction);
			UserPropertiesCommand = new RelayCommand(UserPropertiesAction);
			UserListExportCommand = new RelayCommand(UserListExportAction);
			UserListImportCommand = new RelayCommand(UserListImportAction);

		}

        public UsersListViewModel(List<User> dataList)
        {
            InitCommands();
            data = dataList;
        }

        #region Commands actions

        private void UserAddAction(object param)
		{
		}

		void UserRemoveAction(object param)
		{
		}
		void UserPropertiesAction(object param)
		{
		}
		void UserListExportAction(object param)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = ".xml";
			dlg.Filter = "Configuration files (*.xml)|*.xml|All files|*.*";
			dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			bool? result = dlg.ShowDialog();
			if (result.HasValue && result.Value)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<User>));
				using (TextWriter writer = new StreamWriter(dlg.FileName))
				{
					serializer.Serialize(writer, data);
				}
			}
		}
		void UserListImportAction(object param)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = ".xml";
			dlg.Filter = "Configuration files (*.xml)|*.xml|All files|*.*";
			dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			bool? result = dlg.ShowDialog();
			if (result.HasValue && result.Value)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<User>));
				XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
				using (TextReader reader = new StreamReader(dlg.FileName))
				using (XmlReader xmlReader = XmlReader.Create(reader, settings))
				{
					Data = (List<User>)serializer.Deserialize(xmlReader);
				}
			}
		}

        #endregion

    }
}
