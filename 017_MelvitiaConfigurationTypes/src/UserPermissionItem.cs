using System;
using System.Collections.Generic;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.Types
{
	/// <summary>
	/// Udelene opravneni pro dany uzivatel
	/// </summary>
	public class UserPermissionItem : OnConfigurationModelBase
	{
		/// <summary>
		/// Nemenit - jmena property v tehle classe je pouzivano jako key v do modelu (do hash tabulky) -> pri prejmenovani je nutne upravit i metodu GetValidationError
		/// </summary>
		private const string PROPERTY_NAME_PERMISSION = "Permission";

		/// <summary>
		/// Nazvy opravneni pro uzivatele
		/// </summary>
		private Dictionary<UserPermissionsEnum, string> nameList;

		/// <summary>
		/// Popisy opravneni pro uzivatele
		/// </summary>
		private Dictionary<UserPermissionsEnum, string> descriptionList;

		/// <summary>
		/// Udelene opravneni
		/// </summary>
		public UserPermissionsEnum Permission
		{
			get { return userPermissionMembers[PROPERTY_NAME_PERMISSION]; }
			set { Setter(PROPERTY_NAME_PERMISSION, value); }
		}
		/// <summary>
		/// Nazev nejvyssiho udeleneho opravneni
		/// </summary>
		public string Name
		{
			get
			{
				var highestPermission = GetHighestPermission();
				return nameList[highestPermission];
			}
		}
		/// <summary>
		/// Popis nejvyssiho udeleneho opravneni
		/// </summary>
		public string Description
		{
			get
			{
				var highestPermission = GetHighestPermission();
				return descriptionList[highestPermission];
			}
		}

		/// <summary>
		/// Walks the enum values from the last one down. It returns the first value whose bits are
		/// all set in Permission, so it depends on the enum being declared in rising order.
		/// </summary>
		private UserPermissionsEnum GetHighestPermission()
		{
			Array enumVals = Enum.GetValues(typeof(UserPermissionsEnum));
			int i = enumVals.Length - 1;
			uint maxPermission = (uint)enumVals.GetValue(i);
			// The loop stops at index 0, so the first enum value is never tested as a mask.
			while (((uint)Permission & maxPermission) != maxPermission && i > 0)
			{
				i--;
				maxPermission = (uint)enumVals.GetValue(i);
			}
			// When nothing above index 0 matches, the result falls back to recDownload.
			if (i > 0)
				return (UserPermissionsEnum)maxPermission;
			return UserPermissionsEnum.recDownload; // tohle by se nemelo vyskytnout
		}

		private void Initialize()
		{
			nameList = new Dictionary<UserPermissionsEnum, string> {
				{UserPermissionsEnum.recDownload, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameRecDownload},
				{UserPermissionsEnum.memErase, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameMemErase},
				{UserPermissionsEnum.counterReset, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameCntReset},
				{UserPermissionsEnum.alarmMute, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameAlarmMute},
				{UserPermissionsEnum.commonConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameCommonConf},
				{UserPermissionsEnum.extendedConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameExtConf},
				{UserPermissionsEnum.justConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameJustConf},
				{UserPermissionsEnum.all, Melvitia.Configuration.Types.Resources.StrLocal.UserPermNameAll}
			};
			descriptionList = new Dictionary<UserPermissionsEnum, string> {
				{UserPermissionsEnum.recDownload, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescRecDownload},
				{UserPermissionsEnum.memErase, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescMemErase},
				{UserPermissionsEnum.counterReset, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescCntReset},
				{UserPermissionsEnum.alarmMute, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescAlarmMute},
				{UserPermissionsEnum.commonConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescCommonConf},
				{UserPermissionsEnum.extendedConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescExtConf},
				{UserPermissionsEnum.justConfigure, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescJustConf},
				{UserPermissionsEnum.all, Melvitia.Configuration.Types.Resources.StrLocal.UserPermDescAll}
			};

			// A new item starts with recDownload, the fallback that GetHighestPermission returns.
			userPermissionMembers.Add(PROPERTY_NAME_PERMISSION, UserPermissionsEnum.recDownload);
		}

		public UserPermissionItem() : this(null)
		{
		}

		public UserPermissionItem(Configuration parentConfiguration)
			: base(parentConfiguration)
		{
			Initialize();
		}

		public UserPermissionItem(UserPermissionsEnum aPermission, Configuration aParentConfiguration)
			: base(aParentConfiguration)
		{
			Initialize();
			Permission = aPermission;
		}
	}
}
