/*
 * Checks the RcData part's MyPlugin.xaml against PluginMgr.xaml's categories and against
 * MyPlugin.cs, using the root path, namespace, category lookup and RcTaskUI class list from
 * HomePluginTests. The embedded task must sit in a declared category and subcategory, have an icon
 * element and name an RcTaskUI class.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PelvaNia.Tests.Home;
using Xunit;

namespace PelvaNia.Tests.Data
{
    public class DataPluginTests
    {
        [Fact]
        public void TheDataDiscTaskAndItsOptionPagesAreDeclaredUnderTheKeysMyPluginGates()
        {
            XNamespace pf = HomePluginTests.Pf;
            XDocument plugin = XDocument.Load(Path.Combine(HomePluginTests.Root, "038_RcData/src/MyPlugin.xaml"));
            string myPlugin = File.ReadAllText(Path.Combine(HomePluginTests.Root, "038_RcData/src/MyPlugin.cs"));
            string[] taskUIs = HomePluginTests.TaskUIClasses("038_RcData");

            XElement task = plugin.Descendants(pf + "EmbeddedTask").Single();
            XElement category = HomePluginTests.Category((string)task.Attribute("CategoryKey"));
            Assert.NotNull(category);
            Assert.Contains(category.Descendants(pf + "Category"), c => (string)c.Attribute("Key") == (string)task.Attribute("SubCategoryKey"));
            Assert.NotNull(task.Element(pf + "EmbeddedTask.Icon"));
            Assert.Contains((string)task.Attribute("ClassName"), taskUIs);

            // The keys are the embedded task's followed by each option task's, so three keys means
            // two option pages. Each key must appear as a quoted literal in MyPlugin.cs, compared
            // without case.
            string[] keys = new[] { task }.Concat(plugin.Descendants(pf + "OptionTask")).Select(t => (string)t.Attribute("Key")).ToArray();
            Assert.Equal(3, keys.Length);
            foreach (string key in keys)
                Assert.Contains("\"" + key + "\"", myPlugin, StringComparison.OrdinalIgnoreCase);
            foreach (XElement option in plugin.Descendants(pf + "OptionTask"))
            {
                Assert.Contains((string)option.Attribute("ClassName"), taskUIs);
                // Each option page holds exactly one String element, and its text must be the
                // embedded task's key.
                Assert.Equal((string)task.Attribute("Key"), option.Descendants().Single(e => e.Name.LocalName == "String").Value);
            }
        }
    }
}
