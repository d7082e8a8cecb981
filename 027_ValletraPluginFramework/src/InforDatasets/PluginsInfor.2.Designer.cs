#pragma warning disable 1591

namespace Valletra.PluginFramework.InforDatasets {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PluginsInfor : global::System.Data.DataSet {
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ContentTaskInforRow : global::System.Data.DataRow {
            
            private ContentTaskInforDataTable tableContentTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ContentTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableContentTaskInfor = ((ContentTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClassAssemblyLocation {
                get {
                    if (this.IsClassAssemblyLocationNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableContentTaskInfor.ClassAssemblyLocationColumn]));
                    }
                }
                set {
                    this[this.tableContentTaskInfor.ClassAssemblyLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClassName {
                get {
                    if (this.IsClassNameNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableContentTaskInfor.ClassNameColumn]));
                    }
                }
                set {
                    this[this.tableContentTaskInfor.ClassNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ContentUri {
                get {
                    if (this.IsContentUriNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableContentTaskInfor.ContentUriColumn]));
                    }
                }
                set {
                    this[this.tableContentTaskInfor.ContentUriColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableContentTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableContentTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableContentTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableContentTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ProjectSaveEnabled {
                get {
                    try {
                        return ((bool)(this[this.tableContentTaskInfor.ProjectSaveEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectSaveEnabled\' in table \'ContentTaskInfor\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.tableContentTaskInfor.ProjectSaveEnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClassAssemblyLocationNull() {
                return this.IsNull(this.tableContentTaskInfor.ClassAssemblyLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClassAssemblyLocationNull() {
                this[this.tableContentTaskInfor.ClassAssemblyLocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClassNameNull() {
                return this.IsNull(this.tableContentTaskInfor.ClassNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClassNameNull() {
                this[this.tableContentTaskInfor.ClassNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsContentUriNull() {
                return this.IsNull(this.tableContentTaskInfor.ContentUriColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetContentUriNull() {
                this[this.tableContentTaskInfor.ContentUriColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableContentTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableContentTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableContentTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableContentTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProjectSaveEnabledNull() {
                return this.IsNull(this.tableContentTaskInfor.ProjectSaveEnabledColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProjectSaveEnabledNull() {
                this[this.tableContentTaskInfor.ProjectSaveEnabledColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class EmbeddedTaskInforRow : global::System.Data.DataRow {
            
            private EmbeddedTaskInforDataTable tableEmbeddedTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EmbeddedTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEmbeddedTaskInfor = ((EmbeddedTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AddToActiveList {
                get {
                    try {
                        return ((bool)(this[this.tableEmbeddedTaskInfor.AddToActiveListColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AddToActiveList\' in table \'EmbeddedTaskInfor\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.AddToActiveListColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string BusyText {
                get {
                    if (this.IsBusyTextNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableEmbeddedTaskInfor.BusyTextColumn]));
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.BusyTextColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short CreateKind {
                get {
                    try {
                        return ((short)(this[this.tableEmbeddedTaskInfor.CreateKindColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CreateKind\' in table \'EmbeddedTaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.CreateKindColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableEmbeddedTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LongName {
                get {
                    if (this.IsLongNameNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableEmbeddedTaskInfor.LongNameColumn]));
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.LongNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableEmbeddedTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableEmbeddedTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddToActiveListNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.AddToActiveListColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddToActiveListNull() {
                this[this.tableEmbeddedTaskInfor.AddToActiveListColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBusyTextNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.BusyTextColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBusyTextNull() {
                this[this.tableEmbeddedTaskInfor.BusyTextColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCreateKindNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.CreateKindColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCreateKindNull() {
                this[this.tableEmbeddedTaskInfor.CreateKindColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableEmbeddedTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLongNameNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.LongNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLongNameNull() {
                this[this.tableEmbeddedTaskInfor.LongNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableEmbeddedTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableEmbeddedTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class OptionTaskInforRow : global::System.Data.DataRow {
            
            private OptionTaskInforDataTable tableOptionTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OptionTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOptionTaskInfor = ((OptionTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableOptionTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableOptionTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableOptionTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableOptionTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TaskKeys {
                get {
                    if (this.IsTaskKeysNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableOptionTaskInfor.TaskKeysColumn]));
                    }
                }
                set {
                    this[this.tableOptionTaskInfor.TaskKeysColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableOptionTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableOptionTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableOptionTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableOptionTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTaskKeysNull() {
                return this.IsNull(this.tableOptionTaskInfor.TaskKeysColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTaskKeysNull() {
                this[this.tableOptionTaskInfor.TaskKeysColumn] = global::System.Convert.DBNull;
            }
        }

        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ServiceInforRow : global::System.Data.DataRow {
            
            private ServiceInforDataTable tableServiceInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ServiceInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableServiceInfor = ((ServiceInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClassAssemblyLocation {
                get {
                    if (this.IsClassAssemblyLocationNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableServiceInfor.ClassAssemblyLocationColumn]));
                    }
                }
                set {
                    this[this.tableServiceInfor.ClassAssemblyLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClassName {
                get {
                    if (this.IsClassNameNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableServiceInfor.ClassNameColumn]));
                    }
                }
                set {
                    this[this.tableServiceInfor.ClassNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStarted {
                get {
                    try {
                        return ((bool)(this[this.tableServiceInfor.IsStartedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsStarted\' in table \'ServiceInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableServiceInfor.IsStartedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableServiceInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableServiceInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableServiceInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableServiceInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short StartupKind {
                get {
                    try {
                        return ((short)(this[this.tableServiceInfor.StartupKindColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StartupKind\' in table \'ServiceInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableServiceInfor.StartupKindColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClassAssemblyLocationNull() {
                return this.IsNull(this.tableServiceInfor.ClassAssemblyLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClassAssemblyLocationNull() {
                this[this.tableServiceInfor.ClassAssemblyLocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsClassNameNull() {
                return this.IsNull(this.tableServiceInfor.ClassNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetClassNameNull() {
                this[this.tableServiceInfor.ClassNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsStartedNull() {
                return this.IsNull(this.tableServiceInfor.IsStartedColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsStartedNull() {
                this[this.tableServiceInfor.IsStartedColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableServiceInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableServiceInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableServiceInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableServiceInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStartupKindNull() {
                return this.IsNull(this.tableServiceInfor.StartupKindColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStartupKindNull() {
                this[this.tableServiceInfor.StartupKindColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class LauncherTaskInforRow : global::System.Data.DataRow {
            
            private LauncherTaskInforDataTable tableLauncherTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LauncherTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableLauncherTaskInfor = ((LauncherTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CommandLineArguments {
                get {
                    if (this.IsCommandLineArgumentsNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableLauncherTaskInfor.CommandLineArgumentsColumn]));
                    }
                }
                set {
                    this[this.tableLauncherTaskInfor.CommandLineArgumentsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableLauncherTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableLauncherTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LaunchPath {
                get {
                    if (this.IsLaunchPathNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableLauncherTaskInfor.LaunchPathColumn]));
                    }
                }
                set {
                    this[this.tableLauncherTaskInfor.LaunchPathColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableLauncherTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableLauncherTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCommandLineArgumentsNull() {
                return this.IsNull(this.tableLauncherTaskInfor.CommandLineArgumentsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCommandLineArgumentsNull() {
                this[this.tableLauncherTaskInfor.CommandLineArgumentsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableLauncherTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableLauncherTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLaunchPathNull() {
                return this.IsNull(this.tableLauncherTaskInfor.LaunchPathColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLaunchPathNull() {
                this[this.tableLauncherTaskInfor.LaunchPathColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableLauncherTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableLauncherTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CustomcategoriesInforRow : global::System.Data.DataRow {
            
            private CustomcategoriesInforDataTable tableCustomcategoriesInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CustomcategoriesInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCustomcategoriesInfor = ((CustomcategoriesInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CategoryKey {
                get {
                    if (this.IsCategoryKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableCustomcategoriesInfor.CategoryKeyColumn]));
                    }
                }
                set {
                    this[this.tableCustomcategoriesInfor.CategoryKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableCustomcategoriesInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableCustomcategoriesInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCategoryKeyNull() {
                return this.IsNull(this.tableCustomcategoriesInfor.CategoryKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCategoryKeyNull() {
                this[this.tableCustomcategoriesInfor.CategoryKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableCustomcategoriesInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableCustomcategoriesInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class MenuTaskInforRow : global::System.Data.DataRow {
            
            private MenuTaskInforDataTable tableMenuTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal MenuTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMenuTaskInfor = ((MenuTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DisplayOptions {
                get {
                    try {
                        return ((short)(this[this.tableMenuTaskInfor.DisplayOptionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOptions\' in table \'MenuTaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMenuTaskInfor.DisplayOptionsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableMenuTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableMenuTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableMenuTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableMenuTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayOptionsNull() {
                return this.IsNull(this.tableMenuTaskInfor.DisplayOptionsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayOptionsNull() {
                this[this.tableMenuTaskInfor.DisplayOptionsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableMenuTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableMenuTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableMenuTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableMenuTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
        }
        
        ///<summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class GuidePageTaskInforRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSubCategory {
                get {
                    try {
                        return ((bool)(this[this.tableGuidePageTaskInfor.IsSubCategoryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsSubCategory\' in table \'GuidePageTaskInfor\' " +
                                "is DBNull.", e);
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.IsSubCategoryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ParentKey {
                get {
                    if (this.IsParentKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.ParentKeyColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.ParentKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return "";
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableGuidePageTaskInfor.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tableGuidePageTaskInfor.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHelpFileNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.HelpFileColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHelpFileNull() {
                this[this.tableGuidePageTaskInfor.HelpFileColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHelpTopicNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.HelpTopicColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHelpTopicNull() {
                this[this.tableGuidePageTaskInfor.HelpTopicColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsSubCategoryNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.IsSubCategoryColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsSubCategoryNull() {
                this[this.tableGuidePageTaskInfor.IsSubCategoryColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableGuidePageTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentKeyNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.ParentKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentKeyNull() {
                this[this.tableGuidePageTaskInfor.ParentKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableGuidePageTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableGuidePageTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
        }
    }
}

#pragma warning restore 1591
