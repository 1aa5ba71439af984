/*
 * Drives RecordGUIController with a decoded multilogger record from the shared RecordMemory
 * builders. It checks that filtering by date range rebuilds the table model and raises
 * DataModelChangedEvent once. The first test filters synchronously through ApplayFilter; the
 * second goes through FilterViewModel's command, which completes on a background worker.
 */
using System;
using System.Linq;
using System.Threading;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;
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

            // One event means the model is rebuilt once for the whole filter.
            Assert.Equal(1, changed);
            Assert.True(controller.DataModel.IsFiltered);
            // Both ends of the range are included: only the rows at At(1) and At(2) remain, and
            // column 0 of every row is a DateTimeCell.
            Assert.Equal(new[] { At(1), At(2) }, controller.DataModel.Data.Select(r => ((DateTimeCell)r[0]).DateTime));
            Assert.Equal(At(1), controller.DataModel.MinDateTime);
        }

        [Fact]
        public void TheFilterFromTheRecordsRangeKeepsTheLatestSample()
        {
            // the door opens and closes within one second, so the codec moves the second state 100 ms on
            DateTime t = T0.AddHours(2);
            Codec codec = new CodecMultilogger(Join(MultiloggerRecord(),
                Page(MulHead(2, t, 0, 0, 0x0000, 0x0001), Value(24f), Item(0xFFD0, 0x0001, t), Item(0xFFD0, 0x0000, t))), MultiloggerConfig());
            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            var controller = new RecordGUIController(codec.RecordData);
            var changed = new ManualResetEventSlim();
            controller.DataModelChangedEvent += (s, e) => changed.Set();

            new FilterViewModel(controller).ApplyFilterCommand.Execute(null);

            Assert.True(changed.Wait(30000));   // the filter runs on a BackgroundWorker: the pool may be busy with the other tests
            // The default filter's end must reach the shifted state, so the newest row is t plus
            // 100 ms, not t.
            Assert.Equal(t.AddMilliseconds(100), controller.DataModel.Data.Select(r => ((DateTimeCell)r[0]).DateTime).Max());
        }
    }
}
