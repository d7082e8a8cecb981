namespace RcAudio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WarnDiscsNotAppendable {
            get {
                return ((bool)(this["WarnDiscsNotAppendable"]));
            }
            set {
                this["WarnDiscsNotAppendable"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NormalizeTracks {
            get {
                return ((bool)(this["NormalizeTracks"]));
            }
            set {
                this["NormalizeTracks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int NormalizeTracksPercentage {
            get {
                return ((int)(this["NormalizeTracksPercentage"]));
            }
            set {
                this["NormalizeTracksPercentage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ReduceBackgroundNoise {
            get {
                return ((bool)(this["ReduceBackgroundNoise"]));
            }
            set {
                this["ReduceBackgroundNoise"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HideFilesShorterThan {
            get {
                return ((bool)(this["HideFilesShorterThan"]));
            }
            set {
                this["HideFilesShorterThan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int HideFilesShorterThanValue {
            get {
                return ((int)(this["HideFilesShorterThanValue"]));
            }
            set {
                this["HideFilesShorterThanValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int ConversionEncoder {
            get {
                return ((int)(this["ConversionEncoder"]));
            }
            set {
                this["ConversionEncoder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int ConversionQuality {
            get {
                return ((int)(this["ConversionQuality"]));
            }
            set {
                this["ConversionQuality"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtractToDir {
            get {
                return ((string)(this["ExtractToDir"]));
            }
            set {
                this["ExtractToDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AppendArtistAndAlbum {
            get {
                return ((bool)(this["AppendArtistAndAlbum"]));
            }
            set {
                this["AppendArtistAndAlbum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ET_MP3")]
        public global::RCEngineLib.EncoderType EncoderType {
            get {
                return ((global::RCEngineLib.EncoderType)(this["EncoderType"]));
            }
            set {
                this["EncoderType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastReader {
            get {
                return ((string)(this["LastReader"]));
            }
            set {
                this["LastReader"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaveAudioCDAddMusicPath {
            get {
                return ((string)(this["SaveAudioCDAddMusicPath"]));
            }
            set {
                this["SaveAudioCDAddMusicPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaveJukeboxAddMusicPath {
            get {
                return ((string)(this["SaveJukeboxAddMusicPath"]));
            }
            set {
                this["SaveJukeboxAddMusicPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastBrowseDir {
            get {
                return ((string)(this["LastBrowseDir"]));
            }
            set {
                this["LastBrowseDir"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SaveAsPlaylistPath {
            get {
                return ((string)(this["SaveAsPlaylistPath"]));
            }
            set {
                this["SaveAsPlaylistPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseDBCS {
            get {
                return ((bool)(this["UseDBCS"]));
            }
            set {
                this["UseDBCS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16777216")]
        public int EncoderQuality {
            get {
                return ((int)(this["EncoderQuality"]));
            }
            set {
                this["EncoderQuality"] = value;
            }
        }
    }
}
