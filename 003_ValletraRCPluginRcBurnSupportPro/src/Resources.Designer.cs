namespace Valletra.RCPlugin.RcBurnSupport.Properties {
    using System.Globalization;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Reflection;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        //
        // Properties
        //
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    var temp = new ResourceManager("Valletra.RCPlugin.RcBurnSupport.Properties.Resources", typeof(Valletra.RCPlugin.RcBurnSupport.Properties.Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string BurnSupport_AcousticAlertOption
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AcousticAlertOption", resourceCulture);
            }
        }

        public static string BurnSupport_AudioCDLookupCaption
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AudioCDLookupCaption", resourceCulture);
            }
        }

        public static string BurnSupport_AudioCDLookupEnableCheckLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AudioCDLookupEnableCheckLabel", resourceCulture);
            }
        }

        public static string BurnSupport_AudioCDLookupProxyEnableAddressLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AudioCDLookupProxyEnableAddressLabel", resourceCulture);
            }
        }

        public static string BurnSupport_AudioCDLookupProxyEnableCheckLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AudioCDLookupProxyEnableCheckLabel", resourceCulture);
            }
        }

        public static string BurnSupport_AudioCDLookupProxyEnablePortLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AudioCDLookupProxyEnablePortLabel", resourceCulture);
            }
        }

        public static string BurnSupport_AutorunOption
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_AutorunOption", resourceCulture);
            }
        }

        public static string BurnSupport_BDLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_BDLabel", resourceCulture);
            }
        }

        public static string BurnSupport_BurnBtn
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_BurnBtn", resourceCulture);
            }
        }

        public static string BurnSupport_CancelBtn
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_CancelBtn", resourceCulture);
            }
        }

        public static string BurnSupport_CDLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_CDLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscCountLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscCountLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscSizeLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscSizeLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscsLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscsLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscSpaceLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscSpaceLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscsRequiredLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscsRequiredLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DiscTypeLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DiscTypeLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DriveLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DriveLabel", resourceCulture);
            }
        }

        public static string BurnSupport_DVDLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_DVDLabel", resourceCulture);
            }
        }

        public static string BurnSupport_EraseDlgTitle
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_EraseDlgTitle", resourceCulture);
            }
        }

        public static string BurnSupport_EraseProgress
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_EraseProgress", resourceCulture);
            }
        }

        public static string BurnSupport_EstimateLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_EstimateLabel", resourceCulture);
            }
        }

        public static string BurnSupport_FileListDlgTitle
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_FileListDlgTitle", resourceCulture);
            }
        }

        public static string BurnSupport_FileReplaceDlgTitle
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_FileReplaceDlgTitle", resourceCulture);
            }
        }

        public static string BurnSupport_FmtCapFree
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_FmtCapFree", resourceCulture);
            }
        }

        public static string BurnSupport_FmtCapOver
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_FmtCapOver", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_AvantGarde
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_AvantGarde", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Blues
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Blues", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Children
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Children", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Classical
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Classical", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Comedy
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Comedy", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Country
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Country", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Easy
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Easy", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Electronica
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Electronica", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Folk
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Folk", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Holiday
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Holiday", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_International
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_International", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Jazz
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Jazz", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Latin
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Latin", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_NewAge
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_NewAge", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Pop
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Pop", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_RAndB
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_RAndB", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Rap
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Rap", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Reggae
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Reggae", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Religious
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Religious", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Stage
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Stage", resourceCulture);
            }
        }

        public static string BurnSupport_Genre_Vocal
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_Genre_Vocal", resourceCulture);
            }
        }

        public static string BurnSupport_GenreLabel
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_GenreLabel", resourceCulture);
            }
        }

        public static string BurnSupport_InvalidDisc
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_InvalidDisc", resourceCulture);
            }
        }

        public static string BurnSupport_MaxSpeed
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_MaxSpeed", resourceCulture);
            }
        }

        public static string BurnSupport_MMC4_NeedPlusDisc
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_MMC4_NeedPlusDisc", resourceCulture);
            }
        }

        public static string BurnSupport_MultipleDiscMatch
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_MultipleDiscMatch", resourceCulture);
            }
        }

        public static string BurnSupport_MultipleDiscMatch_AcceptBtn
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_MultipleDiscMatch_AcceptBtn", resourceCulture);
            }
        }

        public static string BurnSupport_MultipleDiscMatch_Desc
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_MultipleDiscMatch_Desc", resourceCulture);
            }
        }

        public static string BurnSupport_OptionAdvancedTitle
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_OptionAdvancedTitle", resourceCulture);
            }
        }

        public static string BurnSupport_OptionCDLookupTitle
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_OptionCDLookupTitle", resourceCulture);
            }
        }

        public static string BurnSupport_OverburnOption
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_OverburnOption", resourceCulture);
            }
        }

        public static string BurnSupport_OverLabel {
          get {
              return ResourceManager.GetString("BurnSupport_OverLabel", resourceCulture);
          }
        }

        public static string BurnSupport_PluginDisplayName
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_PluginDisplayName", resourceCulture);
            }
        }

        public static string BurnSupport_ProjectSizeLabel {
          get {
              return ResourceManager.GetString("BurnSupport_ProjectSizeLabel", resourceCulture);
          }
        }

        public static string BurnSupport_RecMemCacheOption
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_RecMemCacheOption", resourceCulture);
            }
        }

        public static string BurnSupport_SelectDriveSpeed
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SelectDriveSpeed", resourceCulture);
            }
        }

        public static string BurnSupport_SpeedMultiplier
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SpeedMultiplier", resourceCulture);
            }
        }

        public static string BurnSupport_SubmitDisc
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SubmitDisc", resourceCulture);
            }
        }

        public static string BurnSupport_SubmitDisc_Desc
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SubmitDisc_Desc", resourceCulture);
            }
        }

        public static string BurnSupport_SubmitDisc_NoMatchedDiscFound_Question
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SubmitDisc_NoMatchedDiscFound_Question", resourceCulture);
            }
        }

        public static string BurnSupport_SubmitDisc_SubmitBtn
        {
            get
            {
                return ResourceManager.GetString("BurnSupport_SubmitDisc_SubmitBtn", resourceCulture);
            }
        }

        //
        // Constructor
        //
        internal Resources()
        {
        }
    }
}
