/*
 * Checks each built launcher assembly and every LauncherTask declaration in the source XAML. The
 * first test loads each DLL listed in Launchers from the plugins output folder and checks that its
 * single PluginClassType attribute is the framework's own type and names the expected MyPlugin
 * class. The second builds a Categories list from PluginMgr.xaml, then checks that each of the 27
 * launcher tasks found names a category and subcategory in it and has an ImageBrush icon.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Valletra.PluginFramework;
using Xunit;

namespace PelvaNia.Tests.Plugins
{
    /// <summary>
    /// The launcher plugins as built into bin/PelvaNia/Plugins, read the way Plugin.Load and
    /// Plugin.SavePluginInformation read them. MyPlugin derives from WPF's UserControl, which Mono
    /// lacks, so the plugin class is named here but not created.
    /// </summary>
    public class LauncherPluginTests
    {
        /// <summary>
        /// Five levels above the test binary's folder is taken as the repository root; every path
        /// below hangs off it.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        static readonly string PluginsDir = Path.Combine(Root, "bin/PelvaNia/Plugins");

        /// <summary>
        /// Each entry pairs the DLL's file name without extension with the namespace whose MyPlugin
        /// class the assembly must name.
        /// </summary>
        static readonly string[][] Launchers =
        {
            new[] { "AudioLauncher", "Valletra.RCPlugin.AudioLauncher" },
            new[] { "MediaImportVideoLauncher", "Valletra.RCPlugin.MediaImportVideoLauncher" },
            new[] { "PanoramaAssistantLauncher", "Valletra.RCPlugin.PanoramaAssistantLauncher" },
            new[] { "OnlineSharingVideo", "Valletra.NorleVo.OnlineSharingVideo" },
            new[] { "PhotoEnhanceLauncher", "Valletra.RCPlugin.PhotoEnhanceLauncher" },
            new[] { "PlugNBurnLauncher", "Valletra.RCPlugin.PlugNBurnLauncher" },
            new[] { "DILLauncher", "Valletra.RCPlugin.DILLauncher" },
            new[] { "PhotoSuiteLauncher", "Valletra.RCPlugin.PhotoSuiteLauncher" },
            new[] { "BasicBurnLauncher", "Valletra.RCPlugin.BasicBurnLauncher" },
            new[] { "OnlineSharingPhoto", "Valletra.RCPlugin.OnlineSharingPhoto" },
            new[] { "PhotoProjectsLauncher", "Valletra.RCPlugin.PhotoProjectsLauncher" },
            new[] { "RxLabelCreatorVideoLauncher", "Valletra.RCPlugin.RxLabelCreatorVideoLauncher" },
            new[] { "MyDVDLauncher", "Valletra.RCPlugin.MyDVDLauncher" },
            new[] { "RxLabelCreatorPhotoLauncher", "Valletra.RCPlugin.RxLabelCreatorPhotoLauncher" },
            new[] { "SlideShowLauncher", "Valletra.RCPlugin.SlideShowLauncher" },
            new[] { "RxLabelCreatorDataLauncher", "Valletra.RCPlugin.RxLabelCreatorDataLauncher" },
            new[] { "PrintLauncher", "Valletra.NorleVo.PrintLauncher" },
            new[] { "QuanoVan", "Valletra.NorleVo.QuanoVan" },
        };

        [Fact]
        public void EveryBuiltLauncherNamesItsPluginClass()
        {
            foreach (string[] launcher in Launchers)
            {
                string path = Path.Combine(PluginsDir, launcher[0] + ".dll");
                Assert.True(File.Exists(path), path);
                Assembly asm = Assembly.LoadFile(path);

                // Plugin.Load takes the first assembly attribute that "is PluginClassType", so it
                // must be the host's RcFramework type, and creates the type it names.
                CustomAttributeData attribute = asm.GetCustomAttributesData().Single(a => a.AttributeType.Name == "PluginClassType");
                Assert.Equal(typeof(PluginClassType), attribute.AttributeType);
                string named;
                // Either way only containment of namespace plus ".MyPlugin" is checked, so a full
                // name or an error message both pass.
                try { named = ((Type)attribute.ConstructorArguments[0].Value).FullName; }
                catch (TypeLoadException e) { named = e.Message; } // Mono: the message names the class it could not load
                Assert.Contains(launcher[1] + ".MyPlugin", named);
            }
        }

        [Fact]
        public void EveryLauncherTaskNamesACategoryAndSubCategoryThatPluginMgrXamlDeclares()
        {
            // AddPlugin skips a task whose Category (PluginMgr.Current.CategoryList[CategoryKey]) is
            // null; the guide page lists it under the Children entry of its SubCategoryKey.
            XNamespace pf = "clr-namespace:Valletra.PluginFramework;assembly=RcFramework";
            Categories categoryList = new Categories();
            // Only categories whose parent element name ends in CategoryList count as top level;
            // every Category nested anywhere below one becomes its child, so deeper levels are
            // flattened into Children.
            foreach (XElement c in XDocument.Load(Path.Combine(Root, "029_PelvaNia/src/PluginMgr.xaml")).Descendants(pf + "Category").Where(c => c.Parent.Name.LocalName.EndsWith("CategoryList")))
            {
                Category category = new Category { Key = (string)c.Attribute("Key") };
                foreach (XElement child in c.Descendants(pf + "Category"))
                    category.Children.Add(new Category { Key = (string)child.Attribute("Key") });
                categoryList.Add(category);
            }

            // Every XAML file whose path contains "/src/" anywhere under the root is scanned,
            // gathering launcher tasks from all parts.
            XElement[] tasks = Directory.GetFiles(Root, "*.xaml", SearchOption.AllDirectories).Where(f => f.Contains("/src/"))
                .SelectMany(f => XDocument.Load(f).Descendants(pf + "LauncherTask")).ToArray();
            // The count is fixed, so adding or removing a launcher task anywhere changes this
            // number.
            Assert.Equal(27, tasks.Length);
            foreach (XElement task in tasks)
            {
                // An unknown key gives null from the indexer, the same null that makes AddPlugin
                // skip a task.
                Category category = categoryList[(string)task.Attribute("CategoryKey")];
                Assert.NotNull(category);
                Assert.NotNull(category.Children[(string)task.Attribute("SubCategoryKey")]);
                // If LauncherTask.Icon is absent the chained Element call throws, which also fails
                // the test; an icon given another way fails the assert.
                Assert.NotNull(task.Element(pf + "LauncherTask.Icon").Element(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + "ImageBrush"));
            }
        }
    }
}
