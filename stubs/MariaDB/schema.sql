-- Stand-in: the ObtaZa schema for MariaDB, which stands in here for SQL Server (reached through MySqlConnector).
-- Same tables and procedures, same parameter names, as 006_Melvitia/src/Melvitia/ObtaZa/Schema/ObtaZa.sql (T-SQL).
-- Loaded by stubs/MariaDB/setup.sh; may be loaded again over itself.

CREATE TABLE IF NOT EXISTS ObtaZaInfo (Version INT NOT NULL);
INSERT INTO ObtaZaInfo (Version) SELECT 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM ObtaZaInfo);

CREATE TABLE IF NOT EXISTS Source (
  IdSource INT AUTO_INCREMENT PRIMARY KEY,
  SourceType INT NOT NULL,
  Name VARCHAR(400) NOT NULL,
  Description VARCHAR(400) NOT NULL DEFAULT '',
  MinDt DATETIME(3) NULL,
  MaxDt DATETIME(3) NULL,
  Created DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3)
);

CREATE TABLE IF NOT EXISTS Device (
  IdDevice INT AUTO_INCREMENT PRIMARY KEY,
  DevFamily INT NOT NULL,
  SerialNumber INT NOT NULL,
  Kind INT NULL,
  Description VARCHAR(400) NOT NULL DEFAULT '',
  IdSource INT NULL,
  RefreshBatteryLevelSoon BOOL NOT NULL DEFAULT 0,
  BatteryLevel TINYINT UNSIGNED NULL,
  BatteryVoltage DOUBLE NULL,
  PowerSaveMode BOOL NULL,
  PowerSaveEndInSec INT NULL,
  UNIQUE KEY UQ_Device (DevFamily, SerialNumber)
);

CREATE TABLE IF NOT EXISTS VirtChannel (
  IdVirtCh INT AUTO_INCREMENT PRIMARY KEY,
  IdDevice INT NOT NULL,
  PhysicalNumber INT NOT NULL,
  DataType INT NOT NULL,
  DataOrigin INT NOT NULL,
  Description VARCHAR(400) NOT NULL DEFAULT '',
  QuantityName VARCHAR(100) NOT NULL DEFAULT '',
  QuantityUnit VARCHAR(50) NOT NULL DEFAULT '',
  QuantityDecs TINYINT UNSIGNED NOT NULL DEFAULT 0,
  IsAverage BOOL NOT NULL DEFAULT 0,
  IsComputed BOOL NOT NULL DEFAULT 0,
  StateLTitle VARCHAR(100) NOT NULL DEFAULT '',
  StateHTitle VARCHAR(100) NOT NULL DEFAULT '',
  IdSource INT NULL,
  KEY IX_VirtChannel (IdDevice, PhysicalNumber),
  FOREIGN KEY (IdDevice) REFERENCES Device (IdDevice)
);

-- Flags: 1 interrupt | 2 alarm 1 | 4 alarm 2
CREATE TABLE IF NOT EXISTS DataAnalog (
  IdVirtCh INT NOT NULL,
  Dt DATETIME(3) NOT NULL,
  IdSource INT NULL,
  Value DOUBLE NULL,
  ValueMin DOUBLE NULL,
  ValueMax DOUBLE NULL,
  Flags TINYINT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (IdVirtCh, Dt),
  FOREIGN KEY (IdVirtCh) REFERENCES VirtChannel (IdVirtCh)
);

CREATE TABLE IF NOT EXISTS DataBinary (
  IdVirtCh INT NOT NULL,
  Dt DATETIME(3) NOT NULL,
  IdSource INT NULL,
  State BOOL NULL,
  Flags TINYINT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (IdVirtCh, Dt),
  FOREIGN KEY (IdVirtCh) REFERENCES VirtChannel (IdVirtCh)
);

CREATE TABLE IF NOT EXISTS DataAlarm (
  IdVirtCh INT NOT NULL,
  Dt DATETIME(3) NOT NULL,
  IdSource INT NULL,
  Interrupt BOOL NOT NULL DEFAULT 0,
  Alarm1 VARBINARY(2) NULL,
  Alarm2 VARBINARY(2) NULL,
  AlarmFlags VARBINARY(2) NULL,
  Action TINYINT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (IdVirtCh, Dt),
  FOREIGN KEY (IdVirtCh) REFERENCES VirtChannel (IdVirtCh)
);

-- Online values of one round, per connection, until procInsertDataLinkMul takes them
CREATE TABLE IF NOT EXISTS OnlineMulDataTmp (
  SessionId BIGINT NOT NULL,
  PhysicalNumber INT NOT NULL,
  DataType INT NOT NULL,
  Description VARCHAR(400) NOT NULL DEFAULT '',
  QuantityName VARCHAR(100) NOT NULL DEFAULT '',
  QuantityUnit VARCHAR(50) NOT NULL DEFAULT '',
  QuantityDecs TINYINT UNSIGNED NOT NULL DEFAULT 0,
  StateLTitle VARCHAR(100) NOT NULL DEFAULT '',
  StateHTitle VARCHAR(100) NOT NULL DEFAULT '',
  Value DOUBLE NULL,
  ValueMin DOUBLE NULL,
  ValueMax DOUBLE NULL,
  BinaryState BOOL NOT NULL DEFAULT 0,
  Alarm1 BOOL NOT NULL DEFAULT 0,
  Alarm2 BOOL NOT NULL DEFAULT 0
);

-- Last online round of each DataLink Multilogger
CREATE TABLE IF NOT EXISTS DataLinkMul (
  IdDevice INT NOT NULL PRIMARY KEY,
  IdSource INT NOT NULL,
  DeviceIP VARCHAR(50) NOT NULL DEFAULT '',
  OnlineInterval INT NOT NULL DEFAULT 0,
  LastPcDtUtc DATETIME(3) NOT NULL,
  LastDeviceDt DATETIME(3) NOT NULL,
  FOREIGN KEY (IdDevice) REFERENCES Device (IdDevice)
);

DELIMITER //

CREATE OR REPLACE FUNCTION fnObtaZaField(pRow VARCHAR(2000), pN INT) RETURNS VARCHAR(2000) DETERMINISTIC
  RETURN SUBSTRING_INDEX(SUBSTRING_INDEX(pRow, ';', pN), ';', -1) //

CREATE OR REPLACE FUNCTION fnObtaZaU16ToBin(pValue VARCHAR(20)) RETURNS VARBINARY(2) DETERMINISTIC
  RETURN UNHEX(LPAD(HEX(CAST(pValue AS UNSIGNED) & 65535), 4, '0')) //

CREATE OR REPLACE PROCEDURE procGetObtaZaInfo(OUT pVersion INT, OUT pSourceCount INT)
BEGIN
  SELECT MAX(Version) INTO pVersion FROM ObtaZaInfo;
  SELECT COUNT(*) INTO pSourceCount FROM Source;
END //

CREATE OR REPLACE PROCEDURE procCheckServiceability(OUT pCanUse INT)
BEGIN
  SELECT IF(COUNT(*) = 9, 1, 0) INTO pCanUse FROM information_schema.TABLES
   WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME IN
   ('ObtaZaInfo', 'Source', 'Device', 'VirtChannel', 'DataAnalog', 'DataBinary', 'DataAlarm', 'OnlineMulDataTmp', 'DataLinkMul');
END //

CREATE OR REPLACE PROCEDURE procInsertSource(IN pSourceType INT, IN pName VARCHAR(400), IN pDescription VARCHAR(400),
  IN pMinDt DATETIME(3), IN pMaxDt DATETIME(3), OUT pIdSource INT, OUT pInserted INT)
BEGIN
  SET pIdSource = NULL;
  SELECT IdSource INTO pIdSource FROM Source
   WHERE SourceType = pSourceType AND Name = pName AND MinDt <=> pMinDt AND MaxDt <=> pMaxDt LIMIT 1;
  IF pIdSource IS NULL THEN
    INSERT INTO Source (SourceType, Name, Description, MinDt, MaxDt) VALUES (pSourceType, pName, COALESCE(pDescription, ''), pMinDt, pMaxDt);
    SET pIdSource = LAST_INSERT_ID(), pInserted = 1;
  ELSE
    SET pInserted = 0;
  END IF;
END //

CREATE OR REPLACE PROCEDURE procInsertDevice(IN pDevFamily INT, IN pSerialNumber INT, IN pDescription VARCHAR(400), IN pKind INT,
  IN pIdSource INT, IN pRefreshBatteryLevelSoon BOOL, IN pBatteryLevel TINYINT UNSIGNED, IN pBatteryVoltage DOUBLE,
  IN pPowerSaveMode BOOL, IN pPowerSaveEndInSec INT, OUT pInserted INT)
BEGIN
  IF EXISTS (SELECT 1 FROM Device WHERE DevFamily = pDevFamily AND SerialNumber = pSerialNumber) THEN
    UPDATE Device SET Description = COALESCE(pDescription, ''), Kind = pKind, IdSource = pIdSource,
      RefreshBatteryLevelSoon = COALESCE(pRefreshBatteryLevelSoon, 0),
      BatteryLevel = COALESCE(pBatteryLevel, BatteryLevel), BatteryVoltage = COALESCE(pBatteryVoltage, BatteryVoltage),
      PowerSaveMode = COALESCE(pPowerSaveMode, PowerSaveMode), PowerSaveEndInSec = COALESCE(pPowerSaveEndInSec, PowerSaveEndInSec)
     WHERE DevFamily = pDevFamily AND SerialNumber = pSerialNumber;
    SET pInserted = 0;
  ELSE
    INSERT INTO Device (DevFamily, SerialNumber, Kind, Description, IdSource, RefreshBatteryLevelSoon, BatteryLevel, BatteryVoltage, PowerSaveMode, PowerSaveEndInSec)
      VALUES (pDevFamily, pSerialNumber, pKind, COALESCE(pDescription, ''), pIdSource, COALESCE(pRefreshBatteryLevelSoon, 0),
              pBatteryLevel, pBatteryVoltage, pPowerSaveMode, pPowerSaveEndInSec);
    SET pInserted = 1;
  END IF;
END //

-- A virtual channel is one setting of a physical channel: a channel set otherwise gets a new one.
CREATE OR REPLACE PROCEDURE procInsertChannel(IN pDevFamily INT, IN pSerialNumber INT, IN pPhysicalNumber INT, IN pDataType INT,
  IN pDataOrigin INT, IN pDescription VARCHAR(400), IN pQuantityName VARCHAR(100), IN pQuantityUnit VARCHAR(50),
  IN pQuantityDecs TINYINT UNSIGNED, IN pIsAverage BOOL, IN pIsComputed BOOL, IN pStateLTitle VARCHAR(100), IN pStateHTitle VARCHAR(100),
  IN pIdSource INT, OUT pIdVirtCh INT, OUT pIdDataType INT, OUT pInserted INT)
BEGIN
  DECLARE vIdDevice INT DEFAULT NULL;
  SELECT IdDevice INTO vIdDevice FROM Device WHERE DevFamily = pDevFamily AND SerialNumber = pSerialNumber;
  IF vIdDevice IS NULL THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'procInsertChannel: device not stored';
  END IF;
  SET pIdVirtCh = NULL, pIdDataType = pDataType;
  SELECT IdVirtCh INTO pIdVirtCh FROM VirtChannel
   WHERE IdDevice = vIdDevice AND PhysicalNumber = pPhysicalNumber AND DataType = pDataType AND DataOrigin = pDataOrigin
     AND Description = COALESCE(pDescription, '') AND QuantityName = COALESCE(pQuantityName, '') AND QuantityUnit = COALESCE(pQuantityUnit, '')
     AND QuantityDecs = COALESCE(pQuantityDecs, 0) AND IsAverage = COALESCE(pIsAverage, 0) AND IsComputed = COALESCE(pIsComputed, 0)
     AND StateLTitle = COALESCE(pStateLTitle, '') AND StateHTitle = COALESCE(pStateHTitle, '')
   LIMIT 1;
  IF pIdVirtCh IS NULL THEN
    INSERT INTO VirtChannel (IdDevice, PhysicalNumber, DataType, DataOrigin, Description, QuantityName, QuantityUnit, QuantityDecs,
                             IsAverage, IsComputed, StateLTitle, StateHTitle, IdSource)
      VALUES (vIdDevice, pPhysicalNumber, pDataType, pDataOrigin, COALESCE(pDescription, ''), COALESCE(pQuantityName, ''), COALESCE(pQuantityUnit, ''),
              COALESCE(pQuantityDecs, 0), COALESCE(pIsAverage, 0), COALESCE(pIsComputed, 0), COALESCE(pStateLTitle, ''), COALESCE(pStateHTitle, ''), pIdSource);
    SET pIdVirtCh = LAST_INSERT_ID(), pInserted = 1;
  ELSE
    SET pInserted = 0;
  END IF;
END //

CREATE OR REPLACE PROCEDURE procInsertDataAnalog(IN pIdVirtCh INT, IN pDt DATETIME(3), IN pIdSource INT,
  IN pValue DOUBLE, IN pValueMin DOUBLE, IN pValueMax DOUBLE, IN pFlags TINYINT UNSIGNED, OUT pInserted INT)
BEGIN
  IF EXISTS (SELECT 1 FROM DataAnalog WHERE IdVirtCh = pIdVirtCh AND Dt = pDt) THEN
    SET pInserted = 0;
  ELSE
    INSERT INTO DataAnalog (IdVirtCh, Dt, IdSource, Value, ValueMin, ValueMax, Flags) VALUES (pIdVirtCh, pDt, pIdSource, pValue, pValueMin, pValueMax, pFlags);
    SET pInserted = 1;
  END IF;
END //

CREATE OR REPLACE PROCEDURE procInsertDataBinary(IN pIdVirtCh INT, IN pDt DATETIME(3), IN pIdSource INT,
  IN pState BOOL, IN pFlags TINYINT UNSIGNED, OUT pInserted INT)
BEGIN
  IF EXISTS (SELECT 1 FROM DataBinary WHERE IdVirtCh = pIdVirtCh AND Dt = pDt) THEN
    SET pInserted = 0;
  ELSE
    INSERT INTO DataBinary (IdVirtCh, Dt, IdSource, State, Flags) VALUES (pIdVirtCh, pDt, pIdSource, pState, pFlags);
    SET pInserted = 1;
  END IF;
END //

CREATE OR REPLACE PROCEDURE procInsertAlarm(IN pIdVirtCh INT, IN pDt DATETIME(3), IN pIdSource INT, IN pInterrupt BOOL,
  IN pAlarm1 VARBINARY(2), IN pAlarm2 VARBINARY(2), IN pAlarmFlags VARBINARY(2), IN pAction TINYINT UNSIGNED, OUT pInserted INT)
BEGIN
  IF EXISTS (SELECT 1 FROM DataAlarm WHERE IdVirtCh = pIdVirtCh AND Dt = pDt) THEN
    SET pInserted = 0;
  ELSE
    INSERT INTO DataAlarm (IdVirtCh, Dt, IdSource, Interrupt, Alarm1, Alarm2, AlarmFlags, Action)
      VALUES (pIdVirtCh, pDt, pIdSource, pInterrupt, pAlarm1, pAlarm2, pAlarmFlags, pAction);
    SET pInserted = 1;
  END IF;
END //

-- Batches: pRowCount ASCII rows, each ending in CR, fields split by ';', dates yyyy-MM-ddTHH:mm:ss.fff.
-- Analog "idVirtCh;dt;value;min;max;flags" (or RSLogger "idVirtCh;dt;value;interrupt"), an empty value is NULL.
CREATE OR REPLACE PROCEDURE procInsertDataAnalogBatch(IN pIdSource INT, IN pRowCount INT, IN pRows LONGBLOB, OUT pAdded INT, OUT pIgnored INT)
BEGIN
  DECLARE vText LONGTEXT DEFAULT CONVERT(pRows USING ascii);
  DECLARE vPos INT DEFAULT 1;
  DECLARE vEnd INT;
  DECLARE vRow VARCHAR(2000);
  DECLARE vShort BOOL;
  DECLARE vIns INT;
  DECLARE i INT DEFAULT 0;
  SET pAdded = 0, pIgnored = 0;
  WHILE i < pRowCount DO
    SET vEnd = LOCATE(CHAR(13 USING ascii), vText, vPos);
    IF vEnd = 0 THEN SET vEnd = LENGTH(vText) + 1; END IF;
    SET vRow = SUBSTRING(vText, vPos, vEnd - vPos), vPos = vEnd + 1;
    SET vShort = (LENGTH(vRow) - LENGTH(REPLACE(vRow, ';', ''))) = 3;
    CALL procInsertDataAnalog(CAST(fnObtaZaField(vRow, 1) AS INT), STR_TO_DATE(fnObtaZaField(vRow, 2), '%Y-%m-%dT%H:%i:%s.%f'), pIdSource,
      CAST(NULLIF(fnObtaZaField(vRow, 3), '') AS DOUBLE),
      IF(vShort, NULL, CAST(NULLIF(fnObtaZaField(vRow, 4), '') AS DOUBLE)),
      IF(vShort, NULL, CAST(NULLIF(fnObtaZaField(vRow, 5), '') AS DOUBLE)),
      CAST(fnObtaZaField(vRow, IF(vShort, 4, 6)) AS UNSIGNED), vIns);
    IF vIns = 1 THEN SET pAdded = pAdded + 1; ELSE SET pIgnored = pIgnored + 1; END IF;
    SET i = i + 1;
  END WHILE;
END //

-- Binary "idVirtCh;dt;0|1;flags"
CREATE OR REPLACE PROCEDURE procInsertDataBinaryBatch(IN pIdSource INT, IN pRowCount INT, IN pRows LONGBLOB, OUT pAdded INT, OUT pIgnored INT)
BEGIN
  DECLARE vText LONGTEXT DEFAULT CONVERT(pRows USING ascii);
  DECLARE vPos INT DEFAULT 1;
  DECLARE vEnd INT;
  DECLARE vRow VARCHAR(2000);
  DECLARE vIns INT;
  DECLARE i INT DEFAULT 0;
  SET pAdded = 0, pIgnored = 0;
  WHILE i < pRowCount DO
    SET vEnd = LOCATE(CHAR(13 USING ascii), vText, vPos);
    IF vEnd = 0 THEN SET vEnd = LENGTH(vText) + 1; END IF;
    SET vRow = SUBSTRING(vText, vPos, vEnd - vPos), vPos = vEnd + 1;
    CALL procInsertDataBinary(CAST(fnObtaZaField(vRow, 1) AS INT), STR_TO_DATE(fnObtaZaField(vRow, 2), '%Y-%m-%dT%H:%i:%s.%f'), pIdSource,
      fnObtaZaField(vRow, 3) = '1', CAST(fnObtaZaField(vRow, 4) AS UNSIGNED), vIns);
    IF vIns = 1 THEN SET pAdded = pAdded + 1; ELSE SET pIgnored = pIgnored + 1; END IF;
    SET i = i + 1;
  END WHILE;
END //

-- Alarm "idVirtCh;dt;alarm1;alarm2;alarmFlags;action;interrupt", the first three as 16-bit numbers (stored big-endian)
CREATE OR REPLACE PROCEDURE procInsertAlarmBatch(IN pIdSource INT, IN pRowCount INT, IN pRows LONGBLOB, OUT pAdded INT, OUT pIgnored INT)
BEGIN
  DECLARE vText LONGTEXT DEFAULT CONVERT(pRows USING ascii);
  DECLARE vPos INT DEFAULT 1;
  DECLARE vEnd INT;
  DECLARE vRow VARCHAR(2000);
  DECLARE vIns INT;
  DECLARE i INT DEFAULT 0;
  SET pAdded = 0, pIgnored = 0;
  WHILE i < pRowCount DO
    SET vEnd = LOCATE(CHAR(13 USING ascii), vText, vPos);
    IF vEnd = 0 THEN SET vEnd = LENGTH(vText) + 1; END IF;
    SET vRow = SUBSTRING(vText, vPos, vEnd - vPos), vPos = vEnd + 1;
    CALL procInsertAlarm(CAST(fnObtaZaField(vRow, 1) AS INT), STR_TO_DATE(fnObtaZaField(vRow, 2), '%Y-%m-%dT%H:%i:%s.%f'), pIdSource,
      fnObtaZaField(vRow, 7) = '1', fnObtaZaU16ToBin(fnObtaZaField(vRow, 3)), fnObtaZaU16ToBin(fnObtaZaField(vRow, 4)),
      fnObtaZaU16ToBin(fnObtaZaField(vRow, 5)), CAST(fnObtaZaField(vRow, 6) AS UNSIGNED), vIns);
    IF vIns = 1 THEN SET pAdded = pAdded + 1; ELSE SET pIgnored = pIgnored + 1; END IF;
    SET i = i + 1;
  END WHILE;
END //

CREATE OR REPLACE PROCEDURE procClearOnlineMulDataTmp()
BEGIN
  DELETE FROM OnlineMulDataTmp WHERE SessionId = CONNECTION_ID();
END //

CREATE OR REPLACE PROCEDURE procInsertOnlineMulDataToTmp(IN pPhysicalNumber INT, IN pDataType INT, IN pDescription VARCHAR(400),
  IN pQuantityName VARCHAR(100), IN pQuantityUnit VARCHAR(50), IN pQuantityDecs TINYINT UNSIGNED, IN pStateLTitle VARCHAR(100),
  IN pStateHTitle VARCHAR(100), IN pValue DOUBLE, IN pValueMin DOUBLE, IN pValueMax DOUBLE, IN pBinaryState BOOL, IN pAlarm1 BOOL, IN pAlarm2 BOOL)
BEGIN
  INSERT INTO OnlineMulDataTmp (SessionId, PhysicalNumber, DataType, Description, QuantityName, QuantityUnit, QuantityDecs,
                                StateLTitle, StateHTitle, Value, ValueMin, ValueMax, BinaryState, Alarm1, Alarm2)
    VALUES (CONNECTION_ID(), pPhysicalNumber, pDataType, COALESCE(pDescription, ''), COALESCE(pQuantityName, ''), COALESCE(pQuantityUnit, ''),
            COALESCE(pQuantityDecs, 0), COALESCE(pStateLTitle, ''), COALESCE(pStateHTitle, ''), pValue, pValueMin, pValueMax,
            COALESCE(pBinaryState, 0), COALESCE(pAlarm1, 0), COALESCE(pAlarm2, 0));
END //

-- Stores a round of online values: source, device, a virtual channel per channel (and the alarm channel, 17),
-- one sample each at the device time, and the device's DataLink row.
CREATE OR REPLACE PROCEDURE procInsertDataLinkMul(IN pSourceName VARCHAR(400), IN pPcDtUtc DATETIME(3), IN pDeviceDt DATETIME(3),
  IN pSerialNumber INT, IN pDescription VARCHAR(400), IN pKind INT, IN pAlarm1 VARBINARY(2), IN pAlarm2 VARBINARY(2),
  IN pAlarmFlags VARBINARY(2), IN pInterval INT, IN pDeviceIP VARCHAR(50))
BEGIN
  DECLARE vIdSource INT;
  DECLARE vIdDevice INT;
  DECLARE vIdVirtCh INT;
  DECLARE vIdDataType INT;
  DECLARE vIns INT;
  DECLARE cPhys INT DEFAULT -1;
  DECLARE cType INT;
  DECLARE cDesc VARCHAR(400);
  DECLARE cQName, cLTitle, cHTitle VARCHAR(100);
  DECLARE cUnit VARCHAR(50);
  DECLARE cDecs TINYINT UNSIGNED;
  DECLARE cValue, cMin, cMax DOUBLE;
  DECLARE cState, cAl1, cAl2 BOOL;

  SET vIdSource = NULL;
  SELECT IdSource INTO vIdSource FROM Source WHERE SourceType = 4 AND Name = pSourceName LIMIT 1;
  IF vIdSource IS NULL THEN
    INSERT INTO Source (SourceType, Name, MinDt, MaxDt) VALUES (4, pSourceName, pDeviceDt, pDeviceDt);
    SET vIdSource = LAST_INSERT_ID();
  ELSE
    UPDATE Source SET MinDt = LEAST(COALESCE(MinDt, pDeviceDt), pDeviceDt), MaxDt = GREATEST(COALESCE(MaxDt, pDeviceDt), pDeviceDt) WHERE IdSource = vIdSource;
  END IF;
  CALL procInsertDevice(1, pSerialNumber, pDescription, pKind, vIdSource, 0, NULL, NULL, NULL, NULL, vIns);
  SELECT IdDevice INTO vIdDevice FROM Device WHERE DevFamily = 1 AND SerialNumber = pSerialNumber;

  SET cPhys = (SELECT MIN(PhysicalNumber) FROM OnlineMulDataTmp WHERE SessionId = CONNECTION_ID());
  WHILE cPhys IS NOT NULL DO
    SELECT DataType, Description, QuantityName, QuantityUnit, QuantityDecs, StateLTitle, StateHTitle, Value, ValueMin, ValueMax, BinaryState, Alarm1, Alarm2
      INTO cType, cDesc, cQName, cUnit, cDecs, cLTitle, cHTitle, cValue, cMin, cMax, cState, cAl1, cAl2
      FROM OnlineMulDataTmp WHERE SessionId = CONNECTION_ID() AND PhysicalNumber = cPhys LIMIT 1;
    CALL procInsertChannel(1, pSerialNumber, cPhys, cType, 1, cDesc, cQName, cUnit, cDecs, 0, 0, cLTitle, cHTitle, vIdSource, vIdVirtCh, vIdDataType, vIns);
    IF cType = 2 THEN
      CALL procInsertDataBinary(vIdVirtCh, pDeviceDt, vIdSource, cState, cAl1 * 2 + cAl2 * 4, vIns);
    ELSE
      CALL procInsertDataAnalog(vIdVirtCh, pDeviceDt, vIdSource, cValue, cMin, cMax, cAl1 * 2 + cAl2 * 4, vIns);
    END IF;
    SET cPhys = (SELECT MIN(PhysicalNumber) FROM OnlineMulDataTmp WHERE SessionId = CONNECTION_ID() AND PhysicalNumber > cPhys);
  END WHILE;

  CALL procInsertChannel(1, pSerialNumber, 17, 3, 1, 'Alarm channel', '', '', 0, 0, 0, '', '', vIdSource, vIdVirtCh, vIdDataType, vIns);
  CALL procInsertAlarm(vIdVirtCh, pDeviceDt, vIdSource, 0, pAlarm1, pAlarm2, pAlarmFlags, 0, vIns);

  DELETE FROM DataLinkMul WHERE IdDevice = vIdDevice;
  INSERT INTO DataLinkMul (IdDevice, IdSource, DeviceIP, OnlineInterval, LastPcDtUtc, LastDeviceDt)
    VALUES (vIdDevice, vIdSource, COALESCE(pDeviceIP, ''), COALESCE(pInterval, 0), pPcDtUtc, pDeviceDt);
  DELETE FROM OnlineMulDataTmp WHERE SessionId = CONNECTION_ID();
END //

DELIMITER ;
