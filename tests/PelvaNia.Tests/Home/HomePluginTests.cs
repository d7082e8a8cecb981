using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace PelvaNia.Tests.Home
{
    /// <summary>
    /// RcHome's MyPlugin.xaml as AddPlugin and TaskUI.CreateUI read it, against the categories that
    /// the program's PluginMgr.xaml declares. MyPlugin and the guide pages derive from WPF classes,
    /// which Mono lacks, so the declarations are read from the files.
    /// </summary>
    public class HomePluginTests
    {
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        internal static readonly XNamespace Pf = "clr-namespace:Valletra.PluginFramework;assembly=RcFramework";

        /// <summary>The x:Class of the part's XAML files whose root is an RcTaskUI.</summary>
        internal static string[] TaskUIClasses(string part)
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            return Directory.GetFiles(Path.Combine(Root, part, "src"), "*.xaml").Select(f => XDocument.Load(f).Root)
                .Where(r => r.Name.LocalName == "RcTaskUI" && r.Name.NamespaceName == "clr-namespace:PelvaNia.Framework;assembly=PelvaNia")
                .Select(r => (string)r.Attribute(x + "Class")).ToArray();
        }

        internal static XElement Category(string key)
        {
            return XDocument.Load(Path.Combine(Root, "029_PelvaNia/src/PluginMgr.xaml")).Descendants(Pf + "Category")
                .SingleOrDefault(c => (string)c.Attribute("Key") == key);
        }

        [Fact]
        public void TheHomeAndOnlineGuidePagesReachTheirCategoriesAndTheirOfflinePagesShipBesideTheProgram()
        {
            XElement[] pages = XDocument.Load(Path.Combine(Root, "026_ValletraRCPluginRcHome/src/MyPlugin.xaml")).Descendants(Pf + "GuidePageTask").ToArray();
            Assert.Equal(new[] { "Home", "Online" }, pages.Select(p => (string)p.Attribute("CategoryKey")));
            foreach (XElement page in pages)
            {
                // A guide page's Icon is its category's; AddPlugin skips a task without one.
                XElement category = Category((string)page.Attribute("CategoryKey"));
                Assert.NotNull(category);
                Assert.True(category.Attribute("Icon") != null || category.Element(Pf + "Category.Icon") != null, (string)category.Attribute("Key"));
                Assert.Contains((string)page.Attribute("ClassName"), TaskUIClasses("026_ValletraRCPluginRcHome"));
            }

            // Functions.GetOfflineContentPath() is the OfflineContent folder beside PelvaNia.exe.
            Assert.True(File.Exists(Path.Combine(Root, "bin/PelvaNia/OfflineContent/Home_RightTP.html")));
            Assert.True(File.Exists(Path.Combine(Root, "bin/PelvaNia/OfflineContent/Online_WebServices.html")));
        }
    }
}
