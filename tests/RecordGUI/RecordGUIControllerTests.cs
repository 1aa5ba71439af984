using System;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Xunit;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.RecordGUI
{
    public class RecordGUIControllerTests
    {
        [Fact]
        public void ApplyingTheFilterRebuildsTheTableForTheDateRange()
        {
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode());
            var controller = new RecordGUIController(codec.RecordData);
            int changed = 0;
            controller.DataModelChangedEvent += (s, e) => changed++;
            Assert.False(controller.DataModel.IsFiltered);
            Assert.True(controller.DataModel.Data.Count > 2);

            controller.ApplayFilter(At(1), At(2));

            Assert.Equal(1, changed);
            Assert.True(controller.DataModel.IsFiltered);
            Assert.Equal(new[] { At(1), At(2) }, controller.DataModel.Data.Select(r => ((DateTimeCell)r[0]).DateTime));
            Assert.Equal(At(1), controller.DataModel.MinDateTime);
        }
    }
}
