using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using Xunit;

namespace PelvaNia.Tests.BurnSupport
{
    /// <summary>The error texts of files that cannot go on a disc, and the check for a file already listed.</summary>
    public class FileListItemsTests
    {
        [Fact]
        public void ErrorTextsNameTheLimitOfEachLengthError()
        {
            Assert.Equal("The file name is longer than 212 characters.", new FileListItem("a", FileErrorType.FilenameExceedsDVDLimits).ErrorText);
            Assert.Equal("The file name is longer than 106 characters.", new FileListItem("a", FileErrorType.NameTooLongForJolietName).ErrorText);
            Assert.Equal("The file name is longer than 128 characters.", new FileListItem("a", FileErrorType.NameTooLongForJolietPath).ErrorText);
            Assert.Equal("The file name is longer than 254 characters.", new FileListItem("a", FileErrorType.FileNameExceedsLengthLimit).ErrorText);
            Assert.Equal("The file could not be found.", new FileListItem("a", FileErrorType.FileIsMissing).ErrorText);
            Assert.Null(new FileListItem("a", FileErrorType.PathExceedsLengthLimit).ErrorText);
            Assert.Equal("Locked", new FileListItem("a", FileErrorType.FileBusy, "Locked").ErrorText);
        }

        [Fact]
        public void AFileIsListedOnlyWithTheSamePathAndErrors()
        {
            var list = new FileListItems();
            list.Add(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileBusy));
            list.Add(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.FileMissing));

            Assert.True(list.Exist(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileBusy)));
            Assert.True(list.Exist(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.FileMissing)));
            Assert.False(list.Exist(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileIsMissing)));
            Assert.False(list.Exist(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.Invalid)));
            Assert.False(list.Exist(new FileListItem(@"C:\Music\c.mp3", FileErrorType.FileBusy)));
        }
    }
}
