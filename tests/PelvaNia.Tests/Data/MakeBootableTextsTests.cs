using RcData.Properties;
using Xunit;

namespace PelvaNia.Tests.Data
{
    public class MakeBootableTextsTests
    {
        [Fact]
        public void TheBootableDialogsTextsComeFromTheResourcesEmbeddedInRcData()
        {
            // MakeBootableDlg reads these by name; a resource embedded under another name throws.
            Assert.Contains("*.img", Resources.StrBootFilesFilter);
            Assert.Equal("1440 of 2880 sectors read", string.Format(Resources.ResourceManager.GetString("StrSectorsRead"), 1440, 2880));
            Assert.Contains(@"A:\", string.Format(Resources.ResourceManager.GetString("StrBootableFloppy"), @"A:\"));
            Assert.NotEmpty(Resources.StrReadingDisc);
            Assert.NotEmpty(Resources.StrSelectMakeBootable);
            Assert.NotEmpty(Resources.StrNoFloppy);
        }
    }
}
