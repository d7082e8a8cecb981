/*
 * Checks FileListItems.Exist, which finds an item only when both its path and its error match,
 * whether the error is a FileErrorType or a ProjectResultType.
 */
using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;
using Xunit;

namespace PelvaNia.Tests.BurnSupport
{
    /// <summary>The check for a file already listed among those that cannot go on a disc.</summary>
    public class FileListItemsTests
    {
        [Fact]
        public void AFileIsListedOnlyWithTheSamePathAndErrors()
        {
            var list = new FileListItems();
            list.Add(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileBusy));
            list.Add(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.FileMissing));

            Assert.True(list.Exist(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileBusy)));
            Assert.True(list.Exist(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.FileMissing)));
            // The same path with a different error is not taken as listed.
            Assert.False(list.Exist(new FileListItem(@"C:\Music\a.mp3", FileErrorType.FileIsMissing)));
            Assert.False(list.Exist(new FileListItem(@"C:\Music\b.mp3", ProjectResultType.Invalid)));
            Assert.False(list.Exist(new FileListItem(@"C:\Music\c.mp3", FileErrorType.FileBusy)));
        }
    }
}
