using System.Windows;
using Valletra.PluginFramework;

// Plugin.Load creates the plugin class named here.
[assembly: PluginClassType(typeof(Valletra.RCPlugin.RcBurnSupport.MyPlugin))]

// BitBudgetFooterControl's template is in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
