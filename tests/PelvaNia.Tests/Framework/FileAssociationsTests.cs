/*
 * Exercises FileAssociations: which entries Add accepts or refuses, and how GetItem matches an
 * extension.
 */
using Valletra.PluginFramework;
using Xunit;

namespace PelvaNia.Tests.Framework
{
    public class FileAssociationsTests
    {
        [Fact]
        public void LookupIgnoresCaseAndDotsAndKeepsTheLowestPriorityNumber()
        {
            var list = new FileAssociations();
            Assert.True(list.Add(new FileAssociation("JPG", "Photo", 5)));
            // ".jpg" is the same extension as "JPG" once case and dots are ignored, and an equal
            // priority number does not replace the entry, so Add returns false.
            Assert.False(list.Add(new FileAssociation(".jpg", "Viewer", 5)));
            // The lower number wins: priority 2 replaces the entry added with 5, so every spelling
            // of the extension then finds Editor.
            Assert.True(list.Add(new FileAssociation("..Jpg", "Editor", 2)));

            Assert.Equal("Editor", list.GetItem(".JPG").TaskKey);
            Assert.Equal("Editor", list.GetItem("jpg").TaskKey);
            Assert.Null(list.GetItem("png"));
        }

        [Fact]
        public void AddRefusesMissingValuesAndTracesWithoutAViewer()
        {
            var list = new FileAssociations();
            Assert.False(list.Add(null));
            Assert.False(list.Add(new FileAssociation("mp3", "", 1)));
            Assert.Null(list.GetItem("mp3"));
        }
    }
}
