/*
 * Checks that a fresh Log allows errors but not debug entries, and that
 * LogCfgHelper.ApplyConfToLog replaces the allowed types and sets the file. It also checks that
 * data entries are written as hex followed by their decoded form.
 */
using System;
using System.IO;
using Melvitia.ServiceUtils;
using Xunit;

namespace Melvitia.Tests.ServiceUtils
{
    public class LogTests
    {
        // a singleton log of the services' shape: a Log with a static Append
        private class TestLog : Log
        {
            /// <summary>
            /// These expose the protected append methods so the test can call them directly.
            /// </summary>
            public void Append(LogTypeEnum type, string msg) => InternalAppend(type, msg);
            public void AppendData(string msg, byte[] data, DataDecoder decoder) => InternalAppendData(msg, data, decoder);
        }

        [Fact]
        public void ConfiguredLogWritesChosenTypesToItsFile()
        {
            var log = new TestLog();
            Assert.True(log.CanAppend(LogTypeEnum.Error));
            Assert.False(log.CanAppend(LogTypeEnum.Debug));

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                // From here on only Debug and DataVerbose are allowed, so the error entry below is
                // dropped.
                LogCfgHelper.ApplyConfToLog(new LogCfg { WhatTypesToAppend = new[] { LogTypeEnum.Debug, LogTypeEnum.DataVerbose }, FilePath = path }, log, "Test - Business");

                log.Append(LogTypeEnum.Debug, "debug entry");
                log.Append(LogTypeEnum.Error, "error entry");
                // The decoder receives the raw bytes, and d[1] + 1 = 0x02 is logged after the hex
                // dump "3A 01".
                log.AppendData("packet", new byte[] { 0x3A, 0x01 }, d => new[] { (byte)(d[1] + 1) });
                // The decoder's exception is caught, and its message is logged in place of the
                // decoded bytes.
                log.AppendData("bad packet", new byte[] { 0xFF }, d => throw new InvalidDataException("no frame"));

                string text = File.ReadAllText(path);
                Assert.Contains("Debug: debug entry", text);
                Assert.DoesNotContain("error entry", text);
                Assert.Contains("packet" + Environment.NewLine + "3A 01" + Environment.NewLine + "Decoded: 02", text);
                Assert.Contains("FF" + Environment.NewLine + "Decoded: decoding failed: no frame", text);
                Assert.Contains("WhatTypesToAppend: Debug, DataVerbose; File: " + path, log.ToDebugString());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
