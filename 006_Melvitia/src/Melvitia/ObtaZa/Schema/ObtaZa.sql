-- The ObtaZa database (SQL Server, T-SQL): the tables and the stored procedures that Melvitia.ObtaZa.Cdb calls.
-- Run it in the database that ConnPars.Database names (sqlcmd -d DATABASE -i ObtaZa.sql); it may be run again over itself.
-- Needs SQL Server 2016 SP1 or later (CREATE OR ALTER). The same schema for MariaDB: stubs/MariaDB/schema.sql.
GO

IF OBJECT_ID('dbo.ObtaZaInfo') IS NULL
  CREATE TABLE dbo.ObtaZaInfo (Version INT NOT NULL);
GO
IF NOT EXISTS (SELECT 1 FROM dbo.ObtaZaInfo) INSERT INTO dbo.ObtaZaInfo (Version) VALUES (1);
GO

IF OBJECT_ID('dbo.Source') IS NULL
  CREATE TABLE dbo.Source (
    IdSource INT IDENTITY(1,1) PRIMARY KEY,
    SourceType INT NOT NULL,
    Name NVARCHAR(400) NOT NULL,
    Description NVARCHAR(400) NOT NULL DEFAULT '',
    MinDt DATETIME NULL,
    MaxDt DATETIME NULL,
    Created DATETIME NOT NULL DEFAULT GETDATE());
GO

IF OBJECT_ID('dbo.Device') IS NULL
  CREATE TABLE dbo.Device (
    IdDevice INT IDENTITY(1,1) PRIMARY KEY,
    DevFamily INT NOT NULL,
    SerialNumber INT NOT NULL,
    Kind INT NULL,
    Description NVARCHAR(400) NOT NULL DEFAULT '',
    IdSource INT NULL,
    RefreshBatteryLevelSoon BIT NOT NULL DEFAULT 0,
    BatteryLevel TINYINT NULL,
    BatteryVoltage FLOAT NULL,
    PowerSaveMode BIT NULL,
    PowerSaveEndInSec INT NULL,
    CONSTRAINT UQ_Device UNIQUE (DevFamily, SerialNumber));
GO

IF OBJECT_ID('dbo.VirtChannel') IS NULL
  CREATE TABLE dbo.VirtChannel (
    IdVirtCh INT IDENTITY(1,1) PRIMARY KEY,
    IdDevice INT NOT NULL REFERENCES dbo.Device (IdDevice),
    PhysicalNumber INT NOT NULL,
    DataType INT NOT NULL,
    DataOrigin INT NOT NULL,
    Description NVARCHAR(400) NOT NULL DEFAULT '',
    QuantityName NVARCHAR(100) NOT NULL DEFAULT '',
    QuantityUnit NVARCHAR(50) NOT NULL DEFAULT '',
    QuantityDecs TINYINT NOT NULL DEFAULT 0,
    IsAverage BIT NOT NULL DEFAULT 0,
    IsComputed BIT NOT NULL DEFAULT 0,
    StateLTitle NVARCHAR(100) NOT NULL DEFAULT '',
    StateHTitle NVARCHAR(100) NOT NULL DEFAULT '',
    IdSource INT NULL,
    INDEX IX_VirtChannel (IdDevice, PhysicalNumber));
GO

-- Flags: 1 interrupt | 2 alarm 1 | 4 alarm 2
IF OBJECT_ID('dbo.DataAnalog') IS NULL
  CREATE TABLE dbo.DataAnalog (
    IdVirtCh INT NOT NULL REFERENCES dbo.VirtChannel (IdVirtCh),
    Dt DATETIME NOT NULL,
    IdSource INT NULL,
    Value FLOAT NULL,
    ValueMin FLOAT NULL,
    ValueMax FLOAT NULL,
    Flags TINYINT NOT NULL DEFAULT 0,
    PRIMARY KEY (IdVirtCh, Dt));
GO

IF OBJECT_ID('dbo.DataBinary') IS NULL
  CREATE TABLE dbo.DataBinary (
    IdVirtCh INT NOT NULL REFERENCES dbo.VirtChannel (IdVirtCh),
    Dt DATETIME NOT NULL,
    IdSource INT NULL,
    State BIT NULL,
    Flags TINYINT NOT NULL DEFAULT 0,
    PRIMARY KEY (IdVirtCh, Dt));
GO

IF OBJECT_ID('dbo.DataAlarm') IS NULL
  CREATE TABLE dbo.DataAlarm (
    IdVirtCh INT NOT NULL REFERENCES dbo.VirtChannel (IdVirtCh),
    Dt DATETIME NOT NULL,
    IdSource INT NULL,
    Interrupt BIT NOT NULL DEFAULT 0,
    Alarm1 VARBINARY(2) NULL,
    Alarm2 VARBINARY(2) NULL,
    AlarmFlags VARBINARY(2) NULL,
    Action TINYINT NOT NULL DEFAULT 0,
    PRIMARY KEY (IdVirtCh, Dt));
GO

-- Online values of one round, per connection, until procInsertDataLinkMul takes them
IF OBJECT_ID('dbo.OnlineMulDataTmp') IS NULL
  CREATE TABLE dbo.OnlineMulDataTmp (
    SessionId INT NOT NULL,
    PhysicalNumber INT NOT NULL,
    DataType INT NOT NULL,
    Description NVARCHAR(400) NOT NULL DEFAULT '',
    QuantityName NVARCHAR(100) NOT NULL DEFAULT '',
    QuantityUnit NVARCHAR(50) NOT NULL DEFAULT '',
    QuantityDecs TINYINT NOT NULL DEFAULT 0,
    StateLTitle NVARCHAR(100) NOT NULL DEFAULT '',
    StateHTitle NVARCHAR(100) NOT NULL DEFAULT '',
    Value FLOAT NULL,
    ValueMin FLOAT NULL,
    ValueMax FLOAT NULL,
    BinaryState BIT NOT NULL DEFAULT 0,
    Alarm1 BIT NOT NULL DEFAULT 0,
    Alarm2 BIT NOT NULL DEFAULT 0);
GO

-- Last online round of each DataLink Multilogger
IF OBJECT_ID('dbo.DataLinkMul') IS NULL
  CREATE TABLE dbo.DataLinkMul (
    IdDevice INT NOT NULL PRIMARY KEY REFERENCES dbo.Device (IdDevice),
    IdSource INT NOT NULL,
    DeviceIP NVARCHAR(50) NOT NULL DEFAULT '',
    OnlineInterval INT NOT NULL DEFAULT 0,
    LastPcDtUtc DATETIME NOT NULL,
    LastDeviceDt DATETIME NOT NULL);
GO

-- Field pN (from 1) of a row whose fields are split by ';'
CREATE OR ALTER FUNCTION dbo.fnObtaZaField(@pRow VARCHAR(2000), @pN INT) RETURNS VARCHAR(2000)
AS
BEGIN
  DECLARE @start INT = 1, @end INT, @i INT = 1;
  WHILE @i < @pN
  BEGIN
    SET @start = CHARINDEX(';', @pRow, @start) + 1;
    IF @start = 1 RETURN '';
    SET @i = @i + 1;
  END
  SET @end = CHARINDEX(';', @pRow, @start);
  IF @end = 0 SET @end = LEN(@pRow) + 1;
  RETURN SUBSTRING(@pRow, @start, @end - @start);
END
GO

CREATE OR ALTER PROCEDURE dbo.procGetObtaZaInfo @pVersion INT OUTPUT, @pSourceCount INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  SELECT @pVersion = MAX(Version) FROM dbo.ObtaZaInfo;
  SELECT @pSourceCount = COUNT(*) FROM dbo.Source;
END
GO

CREATE OR ALTER PROCEDURE dbo.procCheckServiceability @pCanUse INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  SET @pCanUse = CASE WHEN OBJECT_ID('dbo.ObtaZaInfo') IS NOT NULL AND OBJECT_ID('dbo.Source') IS NOT NULL AND OBJECT_ID('dbo.Device') IS NOT NULL
    AND OBJECT_ID('dbo.VirtChannel') IS NOT NULL AND OBJECT_ID('dbo.DataAnalog') IS NOT NULL AND OBJECT_ID('dbo.DataBinary') IS NOT NULL
    AND OBJECT_ID('dbo.DataAlarm') IS NOT NULL AND OBJECT_ID('dbo.OnlineMulDataTmp') IS NOT NULL AND OBJECT_ID('dbo.DataLinkMul') IS NOT NULL
    THEN 1 ELSE 0 END;
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertSource @pSourceType INT, @pName NVARCHAR(400), @pDescription NVARCHAR(400),
  @pMinDt DATETIME, @pMaxDt DATETIME, @pIdSource INT OUTPUT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  SET @pIdSource = NULL;
  SELECT TOP 1 @pIdSource = IdSource FROM dbo.Source
   WHERE SourceType = @pSourceType AND Name = @pName
     AND (MinDt = @pMinDt OR (MinDt IS NULL AND @pMinDt IS NULL)) AND (MaxDt = @pMaxDt OR (MaxDt IS NULL AND @pMaxDt IS NULL));
  IF @pIdSource IS NULL
  BEGIN
    INSERT INTO dbo.Source (SourceType, Name, Description, MinDt, MaxDt) VALUES (@pSourceType, @pName, COALESCE(@pDescription, ''), @pMinDt, @pMaxDt);
    SELECT @pIdSource = SCOPE_IDENTITY(), @pInserted = 1;
  END
  ELSE
    SET @pInserted = 0;
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertDevice @pDevFamily INT, @pSerialNumber INT, @pDescription NVARCHAR(400), @pKind INT,
  @pIdSource INT, @pRefreshBatteryLevelSoon BIT, @pBatteryLevel TINYINT, @pBatteryVoltage FLOAT,
  @pPowerSaveMode BIT, @pPowerSaveEndInSec INT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM dbo.Device WHERE DevFamily = @pDevFamily AND SerialNumber = @pSerialNumber)
  BEGIN
    UPDATE dbo.Device SET Description = COALESCE(@pDescription, ''), Kind = @pKind, IdSource = @pIdSource,
      RefreshBatteryLevelSoon = COALESCE(@pRefreshBatteryLevelSoon, 0),
      BatteryLevel = COALESCE(@pBatteryLevel, BatteryLevel), BatteryVoltage = COALESCE(@pBatteryVoltage, BatteryVoltage),
      PowerSaveMode = COALESCE(@pPowerSaveMode, PowerSaveMode), PowerSaveEndInSec = COALESCE(@pPowerSaveEndInSec, PowerSaveEndInSec)
     WHERE DevFamily = @pDevFamily AND SerialNumber = @pSerialNumber;
    SET @pInserted = 0;
  END
  ELSE
  BEGIN
    INSERT INTO dbo.Device (DevFamily, SerialNumber, Kind, Description, IdSource, RefreshBatteryLevelSoon, BatteryLevel, BatteryVoltage, PowerSaveMode, PowerSaveEndInSec)
      VALUES (@pDevFamily, @pSerialNumber, @pKind, COALESCE(@pDescription, ''), @pIdSource, COALESCE(@pRefreshBatteryLevelSoon, 0),
              @pBatteryLevel, @pBatteryVoltage, @pPowerSaveMode, @pPowerSaveEndInSec);
    SET @pInserted = 1;
  END
END
GO

-- A virtual channel is one setting of a physical channel: a channel set otherwise gets a new one.
CREATE OR ALTER PROCEDURE dbo.procInsertChannel @pDevFamily INT, @pSerialNumber INT, @pPhysicalNumber INT, @pDataType INT,
  @pDataOrigin INT, @pDescription NVARCHAR(400), @pQuantityName NVARCHAR(100), @pQuantityUnit NVARCHAR(50),
  @pQuantityDecs TINYINT, @pIsAverage BIT, @pIsComputed BIT, @pStateLTitle NVARCHAR(100), @pStateHTitle NVARCHAR(100),
  @pIdSource INT, @pIdVirtCh INT OUTPUT, @pIdDataType INT OUTPUT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @idDevice INT = (SELECT IdDevice FROM dbo.Device WHERE DevFamily = @pDevFamily AND SerialNumber = @pSerialNumber);
  IF @idDevice IS NULL
    THROW 50001, 'procInsertChannel: device not stored', 1;
  SELECT @pIdVirtCh = NULL, @pIdDataType = @pDataType;
  SELECT TOP 1 @pIdVirtCh = IdVirtCh FROM dbo.VirtChannel
   WHERE IdDevice = @idDevice AND PhysicalNumber = @pPhysicalNumber AND DataType = @pDataType AND DataOrigin = @pDataOrigin
     AND Description = COALESCE(@pDescription, '') AND QuantityName = COALESCE(@pQuantityName, '') AND QuantityUnit = COALESCE(@pQuantityUnit, '')
     AND QuantityDecs = COALESCE(@pQuantityDecs, 0) AND IsAverage = COALESCE(@pIsAverage, 0) AND IsComputed = COALESCE(@pIsComputed, 0)
     AND StateLTitle = COALESCE(@pStateLTitle, '') AND StateHTitle = COALESCE(@pStateHTitle, '');
  IF @pIdVirtCh IS NULL
  BEGIN
    INSERT INTO dbo.VirtChannel (IdDevice, PhysicalNumber, DataType, DataOrigin, Description, QuantityName, QuantityUnit, QuantityDecs,
                                 IsAverage, IsComputed, StateLTitle, StateHTitle, IdSource)
      VALUES (@idDevice, @pPhysicalNumber, @pDataType, @pDataOrigin, COALESCE(@pDescription, ''), COALESCE(@pQuantityName, ''), COALESCE(@pQuantityUnit, ''),
              COALESCE(@pQuantityDecs, 0), COALESCE(@pIsAverage, 0), COALESCE(@pIsComputed, 0), COALESCE(@pStateLTitle, ''), COALESCE(@pStateHTitle, ''), @pIdSource);
    SELECT @pIdVirtCh = SCOPE_IDENTITY(), @pInserted = 1;
  END
  ELSE
    SET @pInserted = 0;
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertDataAnalog @pIdVirtCh INT, @pDt DATETIME, @pIdSource INT,
  @pValue FLOAT, @pValueMin FLOAT, @pValueMax FLOAT, @pFlags TINYINT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM dbo.DataAnalog WHERE IdVirtCh = @pIdVirtCh AND Dt = @pDt)
    SET @pInserted = 0;
  ELSE
  BEGIN
    INSERT INTO dbo.DataAnalog (IdVirtCh, Dt, IdSource, Value, ValueMin, ValueMax, Flags) VALUES (@pIdVirtCh, @pDt, @pIdSource, @pValue, @pValueMin, @pValueMax, @pFlags);
    SET @pInserted = 1;
  END
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertDataBinary @pIdVirtCh INT, @pDt DATETIME, @pIdSource INT,
  @pState BIT, @pFlags TINYINT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM dbo.DataBinary WHERE IdVirtCh = @pIdVirtCh AND Dt = @pDt)
    SET @pInserted = 0;
  ELSE
  BEGIN
    INSERT INTO dbo.DataBinary (IdVirtCh, Dt, IdSource, State, Flags) VALUES (@pIdVirtCh, @pDt, @pIdSource, @pState, @pFlags);
    SET @pInserted = 1;
  END
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertAlarm @pIdVirtCh INT, @pDt DATETIME, @pIdSource INT, @pInterrupt BIT,
  @pAlarm1 VARBINARY(2), @pAlarm2 VARBINARY(2), @pAlarmFlags VARBINARY(2), @pAction TINYINT, @pInserted INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  IF EXISTS (SELECT 1 FROM dbo.DataAlarm WHERE IdVirtCh = @pIdVirtCh AND Dt = @pDt)
    SET @pInserted = 0;
  ELSE
  BEGIN
    INSERT INTO dbo.DataAlarm (IdVirtCh, Dt, IdSource, Interrupt, Alarm1, Alarm2, AlarmFlags, Action)
      VALUES (@pIdVirtCh, @pDt, @pIdSource, @pInterrupt, @pAlarm1, @pAlarm2, @pAlarmFlags, @pAction);
    SET @pInserted = 1;
  END
END
GO

-- Batches: @pRowCount ASCII rows, each ending in CR, fields split by ';', dates yyyy-MM-ddTHH:mm:ss.fff.
-- Analog "idVirtCh;dt;value;min;max;flags" (or RSLogger "idVirtCh;dt;value;interrupt"), an empty value is NULL.
CREATE OR ALTER PROCEDURE dbo.procInsertDataAnalogBatch @pIdSource INT, @pRowCount INT, @pRows VARBINARY(MAX), @pAdded INT OUTPUT, @pIgnored INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @text VARCHAR(MAX) = CAST(@pRows AS VARCHAR(MAX)), @pos INT = 1, @end INT, @row VARCHAR(2000), @short BIT, @ins INT, @i INT = 0;
  DECLARE @id INT, @dt DATETIME, @value FLOAT, @min FLOAT, @max FLOAT, @flags TINYINT;
  SELECT @pAdded = 0, @pIgnored = 0;
  WHILE @i < @pRowCount
  BEGIN
    SET @end = CHARINDEX(CHAR(13), @text, @pos);
    IF @end = 0 SET @end = LEN(@text) + 1;
    SELECT @row = SUBSTRING(@text, @pos, @end - @pos), @pos = @end + 1;
    SET @short = CASE WHEN LEN(@row) - LEN(REPLACE(@row, ';', '')) = 3 THEN 1 ELSE 0 END;
    SELECT @id = CAST(dbo.fnObtaZaField(@row, 1) AS INT), @dt = CONVERT(DATETIME, dbo.fnObtaZaField(@row, 2), 126),
      @value = CAST(NULLIF(dbo.fnObtaZaField(@row, 3), '') AS FLOAT),
      @min = CASE WHEN @short = 1 THEN NULL ELSE CAST(NULLIF(dbo.fnObtaZaField(@row, 4), '') AS FLOAT) END,
      @max = CASE WHEN @short = 1 THEN NULL ELSE CAST(NULLIF(dbo.fnObtaZaField(@row, 5), '') AS FLOAT) END,
      @flags = CAST(dbo.fnObtaZaField(@row, CASE WHEN @short = 1 THEN 4 ELSE 6 END) AS TINYINT);
    EXEC dbo.procInsertDataAnalog @id, @dt, @pIdSource, @value, @min, @max, @flags, @ins OUTPUT;
    IF @ins = 1 SET @pAdded = @pAdded + 1; ELSE SET @pIgnored = @pIgnored + 1;
    SET @i = @i + 1;
  END
END
GO

-- Binary "idVirtCh;dt;0|1;flags"
CREATE OR ALTER PROCEDURE dbo.procInsertDataBinaryBatch @pIdSource INT, @pRowCount INT, @pRows VARBINARY(MAX), @pAdded INT OUTPUT, @pIgnored INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @text VARCHAR(MAX) = CAST(@pRows AS VARCHAR(MAX)), @pos INT = 1, @end INT, @row VARCHAR(2000), @ins INT, @i INT = 0;
  DECLARE @id INT, @dt DATETIME, @state BIT, @flags TINYINT;
  SELECT @pAdded = 0, @pIgnored = 0;
  WHILE @i < @pRowCount
  BEGIN
    SET @end = CHARINDEX(CHAR(13), @text, @pos);
    IF @end = 0 SET @end = LEN(@text) + 1;
    SELECT @row = SUBSTRING(@text, @pos, @end - @pos), @pos = @end + 1;
    SELECT @id = CAST(dbo.fnObtaZaField(@row, 1) AS INT), @dt = CONVERT(DATETIME, dbo.fnObtaZaField(@row, 2), 126),
      @state = CASE WHEN dbo.fnObtaZaField(@row, 3) = '1' THEN 1 ELSE 0 END, @flags = CAST(dbo.fnObtaZaField(@row, 4) AS TINYINT);
    EXEC dbo.procInsertDataBinary @id, @dt, @pIdSource, @state, @flags, @ins OUTPUT;
    IF @ins = 1 SET @pAdded = @pAdded + 1; ELSE SET @pIgnored = @pIgnored + 1;
    SET @i = @i + 1;
  END
END
GO

-- Alarm "idVirtCh;dt;alarm1;alarm2;alarmFlags;action;interrupt", the first three as 16-bit numbers (stored big-endian)
CREATE OR ALTER PROCEDURE dbo.procInsertAlarmBatch @pIdSource INT, @pRowCount INT, @pRows VARBINARY(MAX), @pAdded INT OUTPUT, @pIgnored INT OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @text VARCHAR(MAX) = CAST(@pRows AS VARCHAR(MAX)), @pos INT = 1, @end INT, @row VARCHAR(2000), @ins INT, @i INT = 0;
  DECLARE @id INT, @dt DATETIME, @intr BIT, @al1 VARBINARY(2), @al2 VARBINARY(2), @alFlags VARBINARY(2), @action TINYINT;
  SELECT @pAdded = 0, @pIgnored = 0;
  WHILE @i < @pRowCount
  BEGIN
    SET @end = CHARINDEX(CHAR(13), @text, @pos);
    IF @end = 0 SET @end = LEN(@text) + 1;
    SELECT @row = SUBSTRING(@text, @pos, @end - @pos), @pos = @end + 1;
    SELECT @id = CAST(dbo.fnObtaZaField(@row, 1) AS INT), @dt = CONVERT(DATETIME, dbo.fnObtaZaField(@row, 2), 126),
      @al1 = CAST(CAST(dbo.fnObtaZaField(@row, 3) AS INT) AS BINARY(2)), @al2 = CAST(CAST(dbo.fnObtaZaField(@row, 4) AS INT) AS BINARY(2)),
      @alFlags = CAST(CAST(dbo.fnObtaZaField(@row, 5) AS INT) AS BINARY(2)), @action = CAST(dbo.fnObtaZaField(@row, 6) AS TINYINT),
      @intr = CASE WHEN dbo.fnObtaZaField(@row, 7) = '1' THEN 1 ELSE 0 END;
    EXEC dbo.procInsertAlarm @id, @dt, @pIdSource, @intr, @al1, @al2, @alFlags, @action, @ins OUTPUT;
    IF @ins = 1 SET @pAdded = @pAdded + 1; ELSE SET @pIgnored = @pIgnored + 1;
    SET @i = @i + 1;
  END
END
GO

CREATE OR ALTER PROCEDURE dbo.procClearOnlineMulDataTmp
AS
BEGIN
  SET NOCOUNT ON;
  DELETE FROM dbo.OnlineMulDataTmp WHERE SessionId = @@SPID;
END
GO

CREATE OR ALTER PROCEDURE dbo.procInsertOnlineMulDataToTmp @pPhysicalNumber INT, @pDataType INT, @pDescription NVARCHAR(400),
  @pQuantityName NVARCHAR(100), @pQuantityUnit NVARCHAR(50), @pQuantityDecs TINYINT, @pStateLTitle NVARCHAR(100),
  @pStateHTitle NVARCHAR(100), @pValue FLOAT, @pValueMin FLOAT, @pValueMax FLOAT, @pBinaryState BIT, @pAlarm1 BIT, @pAlarm2 BIT
AS
BEGIN
  SET NOCOUNT ON;
  INSERT INTO dbo.OnlineMulDataTmp (SessionId, PhysicalNumber, DataType, Description, QuantityName, QuantityUnit, QuantityDecs,
                                    StateLTitle, StateHTitle, Value, ValueMin, ValueMax, BinaryState, Alarm1, Alarm2)
    VALUES (@@SPID, @pPhysicalNumber, @pDataType, COALESCE(@pDescription, ''), COALESCE(@pQuantityName, ''), COALESCE(@pQuantityUnit, ''),
            COALESCE(@pQuantityDecs, 0), COALESCE(@pStateLTitle, ''), COALESCE(@pStateHTitle, ''), @pValue, @pValueMin, @pValueMax,
            COALESCE(@pBinaryState, 0), COALESCE(@pAlarm1, 0), COALESCE(@pAlarm2, 0));
END
GO

-- Stores a round of online values: source, device, a virtual channel per channel (and the alarm channel, 17),
-- one sample each at the device time, and the device's DataLink row.
CREATE OR ALTER PROCEDURE dbo.procInsertDataLinkMul @pSourceName NVARCHAR(400), @pPcDtUtc DATETIME, @pDeviceDt DATETIME,
  @pSerialNumber INT, @pDescription NVARCHAR(400), @pKind INT, @pAlarm1 VARBINARY(2), @pAlarm2 VARBINARY(2),
  @pAlarmFlags VARBINARY(2), @pInterval INT, @pDeviceIP NVARCHAR(50)
AS
BEGIN
  SET NOCOUNT ON;
  DECLARE @idSource INT, @idDevice INT, @idVirtCh INT, @idDataType INT, @ins INT, @flags TINYINT;
  DECLARE @phys INT, @type INT, @desc NVARCHAR(400), @qName NVARCHAR(100), @unit NVARCHAR(50), @decs TINYINT,
    @lTitle NVARCHAR(100), @hTitle NVARCHAR(100), @value FLOAT, @min FLOAT, @max FLOAT, @state BIT, @al1 BIT, @al2 BIT;

  SELECT TOP 1 @idSource = IdSource FROM dbo.Source WHERE SourceType = 4 AND Name = @pSourceName;
  IF @idSource IS NULL
  BEGIN
    INSERT INTO dbo.Source (SourceType, Name, MinDt, MaxDt) VALUES (4, @pSourceName, @pDeviceDt, @pDeviceDt);
    SET @idSource = SCOPE_IDENTITY();
  END
  ELSE
    UPDATE dbo.Source SET MinDt = CASE WHEN MinDt IS NULL OR MinDt > @pDeviceDt THEN @pDeviceDt ELSE MinDt END,
                          MaxDt = CASE WHEN MaxDt IS NULL OR MaxDt < @pDeviceDt THEN @pDeviceDt ELSE MaxDt END
     WHERE IdSource = @idSource;

  EXEC dbo.procInsertDevice 1, @pSerialNumber, @pDescription, @pKind, @idSource, 0, NULL, NULL, NULL, NULL, @ins OUTPUT;
  SELECT @idDevice = IdDevice FROM dbo.Device WHERE DevFamily = 1 AND SerialNumber = @pSerialNumber;

  SET @phys = (SELECT MIN(PhysicalNumber) FROM dbo.OnlineMulDataTmp WHERE SessionId = @@SPID);
  WHILE @phys IS NOT NULL
  BEGIN
    SELECT TOP 1 @type = DataType, @desc = Description, @qName = QuantityName, @unit = QuantityUnit, @decs = QuantityDecs, @lTitle = StateLTitle,
      @hTitle = StateHTitle, @value = Value, @min = ValueMin, @max = ValueMax, @state = BinaryState, @al1 = Alarm1, @al2 = Alarm2
      FROM dbo.OnlineMulDataTmp WHERE SessionId = @@SPID AND PhysicalNumber = @phys;
    EXEC dbo.procInsertChannel 1, @pSerialNumber, @phys, @type, 1, @desc, @qName, @unit, @decs, 0, 0, @lTitle, @hTitle, @idSource,
      @idVirtCh OUTPUT, @idDataType OUTPUT, @ins OUTPUT;
    SET @flags = CAST(@al1 AS TINYINT) * 2 + CAST(@al2 AS TINYINT) * 4;
    IF @type = 2
      EXEC dbo.procInsertDataBinary @idVirtCh, @pDeviceDt, @idSource, @state, @flags, @ins OUTPUT;
    ELSE
      EXEC dbo.procInsertDataAnalog @idVirtCh, @pDeviceDt, @idSource, @value, @min, @max, @flags, @ins OUTPUT;
    SET @phys = (SELECT MIN(PhysicalNumber) FROM dbo.OnlineMulDataTmp WHERE SessionId = @@SPID AND PhysicalNumber > @phys);
  END

  EXEC dbo.procInsertChannel 1, @pSerialNumber, 17, 3, 1, N'Alarm channel', N'', N'', 0, 0, 0, N'', N'', @idSource,
    @idVirtCh OUTPUT, @idDataType OUTPUT, @ins OUTPUT;
  EXEC dbo.procInsertAlarm @idVirtCh, @pDeviceDt, @idSource, 0, @pAlarm1, @pAlarm2, @pAlarmFlags, 0, @ins OUTPUT;

  DELETE FROM dbo.DataLinkMul WHERE IdDevice = @idDevice;
  INSERT INTO dbo.DataLinkMul (IdDevice, IdSource, DeviceIP, OnlineInterval, LastPcDtUtc, LastDeviceDt)
    VALUES (@idDevice, @idSource, COALESCE(@pDeviceIP, ''), COALESCE(@pInterval, 0), @pPcDtUtc, @pDeviceDt);
  DELETE FROM dbo.OnlineMulDataTmp WHERE SessionId = @@SPID;
END
GO
