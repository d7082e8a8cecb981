using Xunit;

namespace PelvaNia.Tests.App
{
    /// <summary>
    /// The command line as App.ProcessCommandLine and CheckCommandLineFilesOnly read it: "launch"
    /// names the category or task to open, "@" the file to open.
    /// </summary>
    public class CmdLineParserTests
    {
        static CmdLineParser Parse(params string[] args)
        {
            CmdLineParser clp = new CmdLineParser();
            clp.ProcessCommandLine(args);
            return clp;
        }

        [Theory]
        [InlineData("-launch=Home")]
        [InlineData("/LAUNCH=\"Home\"")]
        [InlineData("-launch", "'Home'")]
        public void TheLaunchOptionNamesTheKeyToOpen(params string[] args)
        {
            CmdLineParser clp = Parse(args);
            Assert.Equal("Home", Assert.Single(clp["launch"]));
            Assert.Null(clp["@"]);
        }

        [Fact]
        public void ALoneFileIsTheFileToOpen()
        {
            Assert.Equal(@"C:\Projects\trip.rox", Assert.Single(Parse(@"C:\Projects\trip.rox")["@"]));
        }

        [Fact]
        public void WithTwoArgumentsAProgramPathIsNotTakenForTheFile()
        {
            Assert.Equal("trip.rox", Assert.Single(Parse(@"C:\Program Files\PelvaNia.exe", "trip.rox")["@"]));
        }
    }
}
