using System;
using System.Collections.Generic;
using Melvitia.Configuration.Types.Resources;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base for configurations whose settings live in per-type name-value tables. A setting exists
    /// only if its name was added as a key to the table of its type, and each Setter overload reads
    /// and writes only that table.
    /// </summary>
    public abstract class ConfigurationWithReservation : ConfigurationWithConfNumber
    {
        // временный хард
        protected Dictionary<string, string> stringMembers = new Dictionary<string, string>();
        /// <summary>
        /// Each table below pairs with the Setter overload of the same value type. A name in the
        /// wrong table is treated as unknown by that overload.
        /// </summary>
        protected Dictionary<string, bool> boolMembers = new Dictionary<string, bool>();
        protected Dictionary<string, Byte> byteMembers = new Dictionary<string, byte>();
        protected Dictionary<string, UInt16> ushortMembers = new Dictionary<string, ushort>();
        protected Dictionary<string, Int32> intMembers = new Dictionary<string, int>();
        protected Dictionary<string, UInt32> uintMembers = new Dictionary<string, uint>();
        protected Dictionary<string, float> floatMembers = new Dictionary<string, float>();
        protected Dictionary<string, double> doubleMembers = new Dictionary<string, double>();
        protected Dictionary<string, DateTime> dateTimeMembers = new Dictionary<string, DateTime>();
        protected Dictionary<string, TimeSpan> timeSpanMembers = new Dictionary<string, TimeSpan>();
        /// <summary>
        /// Addresses are compared with the != operator, so the check before storing depends on how
        /// that operator treats two address objects.
        /// </summary>
        protected Dictionary<string, System.Net.IPAddress> ipAddressMembers = new Dictionary<string, System.Net.IPAddress>();
        /// <summary>
        /// Permission values are compared as enum values, so only a different underlying value
        /// counts as a change.
        /// </summary>
        protected Dictionary<string, UserPermissionsEnum> userPermissionMembers = new Dictionary<string, UserPermissionsEnum>();

        // Значение свойства, которое желательно установить
        protected string actualPropertyChange;

        // Вспомогательная функция для установки конфигураций с резервированием
        protected void Setter(string nameProp, string value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!stringMembers.ContainsKey(nameProp))
            {
                // An unknown name is rejected before any state changes, so actualPropertyChange
                // and the table stay as they were.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (stringMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                string oldValue = stringMembers[actualPropertyChange];

                // Присваиваем новое значение
                stringMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    stringMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Same steps as the string overload: the name must exist, equal values do nothing, and a
        /// differing value is stored at once. The edit-mode check then either keeps it with a
        /// change time or writes the old value back. Listeners are notified in both cases.
        /// </summary>
        protected void Setter(string nameProp, bool value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!boolMembers.ContainsKey(nameProp))
            {
                // Names are looked up only in boolMembers, so a name known only to another table
                // still throws here.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (boolMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                bool oldValue = boolMembers[actualPropertyChange];

                // Присваиваем новое значение
                boolMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    boolMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Byte setting, with the same keep-or-restore flow as the other overloads.
        /// </summary>
        protected void Setter(string nameProp, byte value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!byteMembers.ContainsKey(nameProp))
            {
                // Thrown before actualPropertyChange is overwritten, so the last accepted name is
                // kept.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (byteMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                byte oldValue = byteMembers[actualPropertyChange];

                // Присваиваем новое значение
                byteMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    byteMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// UInt16 setting. The new value is stored before the edit-mode check, so code run from
        /// that check sees the new value.
        /// </summary>
        protected void Setter(string nameProp, UInt16 value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!ushortMembers.ContainsKey(nameProp))
            {
                // Only keys already in ushortMembers can be set. This method never adds a name.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (ushortMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                ushort oldValue = ushortMembers[actualPropertyChange];

                // Присваиваем новое значение
                ushortMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    ushortMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Float setting. NaN is never equal to itself, so setting NaN always counts as a change,
        /// even when NaN is already stored.
        /// </summary>
        protected void Setter(string nameProp, float value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!floatMembers.ContainsKey(nameProp))
            {
                // Unknown names throw; they are never added to floatMembers.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (floatMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                float oldValue = floatMembers[actualPropertyChange];

                // Присваиваем новое значение
                floatMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    floatMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }


        /// <summary>
        /// Double setting. As with float, NaN always passes the inequality check, and 0.0 and -0.0
        /// compare equal and count as no change.
        /// </summary>
        protected void Setter(string nameProp, double value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!doubleMembers.ContainsKey(nameProp))
            {
                // Only keys already in doubleMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (doubleMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                double oldValue = doubleMembers[actualPropertyChange];

                // Присваиваем новое значение
                doubleMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    doubleMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// DateTime setting. DateTime equality compares ticks only, so a value that differs only in
        /// Kind counts as no change and is not stored.
        /// </summary>
        protected void Setter(string nameProp, DateTime value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!dateTimeMembers.ContainsKey(nameProp))
            {
                // Only keys already in dateTimeMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (dateTimeMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                DateTime oldValue = dateTimeMembers[actualPropertyChange];

                // Присваиваем новое значение
                dateTimeMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    dateTimeMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// TimeSpan setting, compared by ticks.
        /// </summary>
        protected void Setter(string nameProp, TimeSpan value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!timeSpanMembers.ContainsKey(nameProp))
            {
                // Only keys already in timeSpanMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (timeSpanMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                TimeSpan oldValue = timeSpanMembers[actualPropertyChange];

                // Присваиваем новое значение
                timeSpanMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    timeSpanMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Address setting. Null can be stored, and null against a stored address counts as a
        /// change.
        /// </summary>
        protected void Setter(string nameProp, System.Net.IPAddress value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!ipAddressMembers.ContainsKey(nameProp))
            {
                // Only keys already in ipAddressMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (ipAddressMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                System.Net.IPAddress oldValue = ipAddressMembers[actualPropertyChange];

                // Присваиваем новое значение
                ipAddressMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    ipAddressMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Permission setting, with the same keep-or-restore flow as the other overloads.
        /// </summary>
        protected void Setter(string nameProp, UserPermissionsEnum value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!userPermissionMembers.ContainsKey(nameProp))
            {
                // Only keys already in userPermissionMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (userPermissionMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                UserPermissionsEnum oldValue = userPermissionMembers[actualPropertyChange];

                // Присваиваем новое значение
                userPermissionMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    userPermissionMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }

        /// <summary>
        /// Int32 setting, with the same keep-or-restore flow as the other overloads.
        /// </summary>
        protected void Setter(string nameProp, int value)
        {
            // Проверяем, что такое имя есть в конфигурации
            if (!intMembers.ContainsKey(nameProp))
            {
                // Only keys already in intMembers can be set.
                throw new ArgumentException(nameProp, StrLocal.ExcMessage18);
            }
            // Запоминаем имя свойства-поля
            actualPropertyChange = nameProp;

            // Если значения не равны
            if (intMembers[actualPropertyChange] != value)
            {
                // Запоминаем старое значение
                int oldValue = intMembers[actualPropertyChange];

                // Присваиваем новое значение
                intMembers[actualPropertyChange] = value;

                // Обработку делаем в режиме записи
                FuncIsEditMode(() =>
                {
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);

                    // Время изменения перемененной
                    TimeOfLastPropertyChanged = DateTime.Now;
                }, () =>
                {
                    // Восстанавливаем старое значение
                    intMembers[actualPropertyChange] = oldValue;
                    // Генерируем событие,  свойство будет в ней доступно как nameProp
                    OnPropertyChanged(nameProp);
                });
            }
        }
        //--------------------------------------------------------------------------------------------------

        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            // Both descriptions are empty and the result is true, so callers always receive a
            // valid pair of empty strings.
            trueDesc = "";
            falseDesc = "";
            return true;
        }

        /// <summary>
        /// No extended description exists at this level, so an empty string is returned for every
        /// channel number.
        /// </summary>
        public override string GetChannelDescriptionExt(byte channelNumber)
        {
            return "";
        }

        //--------------------------------------------------------------------------------------------------
        public ConfigurationWithReservation()
        {
            // The tables are created by field initializers before this constructor body runs, so
            // they exist here, and the tables are empty after InitializeMembers. Until names are
            // added, every Setter call throws.
            InitializeMembers();
        }

        //--------------------------------------------------------------------------------------------------
        private void InitializeMembers()
        {
        }


    }
}
