namespace Valletra.RCPlugin.OnlineSharing.Properties
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;
    
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    public sealed class Resources
    {
        
        private static ResourceManager _resourceManager;
        
        private static CultureInfo _resourceCulture;

        private Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    ResourceManager temp = new ResourceManager("Valletra.RCPlugin.OnlineSharing.Properties.Resources", typeof(Resources).Assembly);
                    _resourceManager = temp;
                }
                return _resourceManager;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        public static string OnlineSharingPlugin_DisplayName {
            get {
                return ResourceManager.GetString("OnlineSharingPlugin_DisplayName", _resourceCulture);
            }
        }
        
        public static string ShareVideo_Description {
            get {
                return ResourceManager.GetString("ShareVideo_Description", _resourceCulture);
            }
        }
        
        public static string ShareVideo_Title {
            get {
                return ResourceManager.GetString("ShareVideo_Title", _resourceCulture);
            }
        }
        
        public static string SharePhotos_Description {
            get {
                return ResourceManager.GetString("SharePhotos_Description", _resourceCulture);
            }
        }
        
        public static string SharePhotos_Title {
            get {
                return ResourceManager.GetString("SharePhotos_Title", _resourceCulture);
            }
        }
    }
}
