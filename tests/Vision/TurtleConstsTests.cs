/*
 * Writes an init file next to the test binaries and has the shared TurtleConsts instance load it.
 * It then checks that listed types and device kinds get the file's names while unlisted ones keep
 * their defaults.
 */
using System;
using System.IO;
using Melvitia.Types;
using Melvitia.VisionCommon;
using Xunit;

namespace Melvitia.Tests.Vision
{
    public class TurtleConstsTests
    {
        [Fact]
        public void InitFileRenamesDeviceTypesAndKinds()
        {
            string initFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppConsts.INIT_FILE_NAME);
            File.WriteAllText(initFile,
                "<Init><Categories><Category Type=\"GulfStream\" Name=\"Flow logger\" /></Categories>" +
                "<Devices><Device Kind=\"528\" Name=\"Logger 528\" /><Device Kind=\"x\" Name=\"bad\" /></Devices></Init>");
            try
            {
                TurtleConsts.Instance.LoadXMLInitFile();
            }
            finally
            {
                // The file is deleted right after loading. The names stay in the singleton, which
                // other tests in the process also see.
                File.Delete(initFile);
            }

            DeviceTypes names = TurtleConsts.Instance.DeviceTypesNames;
            Assert.Equal("Flow logger", names.DevTypeToName(DevType.GulfStream));
            Assert.Equal("Turtle", names.DevTypeToName(DevType.Turtle));
            Assert.Equal("Logger 528", names.GetName(528));
            // Loading didn't throw on the Kind "x" entry, and kind 529, which isn't listed, falls
            // back to its number.
            Assert.Equal("529", names.GetName(529));
        }
    }
}
