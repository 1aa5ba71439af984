using System.Collections.Generic;
using Melvitia.VisionDataModel;
using Xunit;

namespace Melvitia.Tests.Vision
{
    public class VisionDataModelTests
    {
        [Fact]
        public void NewModelIsFullLicencedAndTellsItsChanges()
        {
            var model = new VisionDataModel.VisionDataModel();
            var changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            model.MultiLoggerData.PropertyChanged += (s, e) => changed.Add("MultiLogger." + e.PropertyName);

            Assert.Equal(CompanyEnum.melvitia, model.Company);
            Assert.True(model.MultiLoggerData.IsFullLicence);
            Assert.True(model.SgxSensorData.IsFullLicence);
            Assert.False(new MultiLogger().IsFullLicence);

            model.Company = CompanyEnum.atal;
            model.MultiLoggerData.IsFullLicence = true;
            model.MultiLoggerData.IsFullLicence = false;

            Assert.Equal(new[] { "Company", "MultiLogger.IsFullLicence" }, changed);
        }
    }
}
