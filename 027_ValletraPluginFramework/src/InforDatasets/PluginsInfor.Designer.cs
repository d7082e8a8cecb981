namespace Valletra.PluginFramework.InforDatasets {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class PluginsInfor : global::System.Data.DataSet {
        public partial class FileWriteStateDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ch != null)) {
                    this.ch(this, new FileWriteStateRowChangeEvent(((FileWriteStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.cg != null)) {
                    this.cg(this, new FileWriteStateRowChangeEvent(((FileWriteStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.cj != null)) {
                    this.cj(this, new FileWriteStateRowChangeEvent(((FileWriteStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ci != null)) {
                    this.ci(this, new FileWriteStateRowChangeEvent(((FileWriteStateRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveFileWriteStateRow(FileWriteStateRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                PluginsInfor ds = new PluginsInfor();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "FileWriteStateDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PlugInInforRow : global::System.Data.DataRow {
            
            private PlugInInforDataTable tablePlugInInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PlugInInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePlugInInfor = ((PlugInInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Build {
                get {
                    if (this.IsBuildNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.BuildColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.BuildColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CopyRight {
                get {
                    if (this.IsCopyRightNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.CopyRightColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.CopyRightColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    if (this.IsDisplayNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.DisplayNameColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasReadOnlySettings {
                get {
                    try {
                        return ((bool)(this[this.tablePlugInInfor.HasReadOnlySettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasReadOnlySettings\' in table \'PlugInInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePlugInInfor.HasReadOnlySettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    if (this.IsNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.NameColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Version {
                get {
                    if (this.IsVersionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tablePlugInInfor.VersionColumn]));
                    }
                }
                set {
                    this[this.tablePlugInInfor.VersionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBuildNull() {
                return this.IsNull(this.tablePlugInInfor.BuildColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBuildNull() {
                this[this.tablePlugInInfor.BuildColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCopyRightNull() {
                return this.IsNull(this.tablePlugInInfor.CopyRightColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCopyRightNull() {
                this[this.tablePlugInInfor.CopyRightColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tablePlugInInfor.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tablePlugInInfor.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHasReadOnlySettingsNull() {
                return this.IsNull(this.tablePlugInInfor.HasReadOnlySettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHasReadOnlySettingsNull() {
                this[this.tablePlugInInfor.HasReadOnlySettingsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tablePlugInInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tablePlugInInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePlugInInfor.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePlugInInfor.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVersionNull() {
                return this.IsNull(this.tablePlugInInfor.VersionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVersionNull() {
                this[this.tablePlugInInfor.VersionColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class TaskInforRow : global::System.Data.DataRow {
            
            private TaskInforDataTable tableTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTaskInfor = ((TaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public uint CategoryFeaturedTasksPriority {
                get {
                    try {
                        return ((uint)(this[this.tableTaskInfor.CategoryFeaturedTasksPriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryFeaturedTasksPriority\' in table \'TaskInfor\' is DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.CategoryFeaturedTasksPriorityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CategoryKey {
                get {
                    if (this.IsCategoryKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.CategoryKeyColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.CategoryKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    if (this.IsDescriptionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.DescriptionColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    if (this.IsDisplayNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.DisplayNameColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FrequentTasksPriority {
                get {
                    try {
                        return ((int)(this[this.tableTaskInfor.FrequentTasksPriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FrequentTasksPriority\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.FrequentTasksPriorityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLauncher {
                get {
                    try {
                        return ((bool)(this[this.tableTaskInfor.IsLauncherColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsLauncher\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.IsLauncherColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Key {
                get {
                    if (this.IsKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.KeyColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.KeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MenuDisplayName {
                get {
                    if (this.IsMenuDisplayNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.MenuDisplayNameColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.MenuDisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool NeedsAttention {
                get {
                    try {
                        return ((bool)(this[this.tableTaskInfor.NeedsAttentionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NeedsAttention\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.NeedsAttentionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    if (this.IsPluginKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.PluginKeyColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginName {
                get {
                    if (this.IsPluginNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.PluginNameColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.PluginNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.tableTaskInfor.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.PriorityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ShowInFrequentTasksList {
                get {
                    try {
                        return ((bool)(this[this.tableTaskInfor.ShowInFrequentTasksListColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShowInFrequentTasksList\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.ShowInFrequentTasksListColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool ShowInMenus {
                get {
                    try {
                        return ((bool)(this[this.tableTaskInfor.ShowInMenusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ShowInMenus\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.ShowInMenusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short State {
                get {
                    try {
                        return ((short)(this[this.tableTaskInfor.StateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'State\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.StateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SubCategoryKey {
                get {
                    if (this.IsSubCategoryKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.SubCategoryKeyColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.SubCategoryKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short TaskType {
                get {
                    try {
                        return ((short)(this[this.tableTaskInfor.TaskTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TaskType\' in table \'TaskInfor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTaskInfor.TaskTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TrialFeatureName {
                get {
                    if (this.IsTrialFeatureNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTaskInfor.TrialFeatureNameColumn]));
                    }
                }
                set {
                    this[this.tableTaskInfor.TrialFeatureNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCategoryFeaturedTasksPriorityNull() {
                return this.IsNull(this.tableTaskInfor.CategoryFeaturedTasksPriorityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCategoryFeaturedTasksPriorityNull() {
                this[this.tableTaskInfor.CategoryFeaturedTasksPriorityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCategoryKeyNull() {
                return this.IsNull(this.tableTaskInfor.CategoryKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCategoryKeyNull() {
                this[this.tableTaskInfor.CategoryKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableTaskInfor.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableTaskInfor.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableTaskInfor.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tableTaskInfor.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFrequentTasksPriorityNull() {
                return this.IsNull(this.tableTaskInfor.FrequentTasksPriorityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFrequentTasksPriorityNull() {
                this[this.tableTaskInfor.FrequentTasksPriorityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsLauncherNull() {
                return this.IsNull(this.tableTaskInfor.IsLauncherColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsLauncherNull() {
                this[this.tableTaskInfor.IsLauncherColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsKeyNull() {
                return this.IsNull(this.tableTaskInfor.KeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetKeyNull() {
                this[this.tableTaskInfor.KeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMenuDisplayNameNull() {
                return this.IsNull(this.tableTaskInfor.MenuDisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMenuDisplayNameNull() {
                this[this.tableTaskInfor.MenuDisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNeedsAttentionNull() {
                return this.IsNull(this.tableTaskInfor.NeedsAttentionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNeedsAttentionNull() {
                this[this.tableTaskInfor.NeedsAttentionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableTaskInfor.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableTaskInfor.PluginKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginNameNull() {
                return this.IsNull(this.tableTaskInfor.PluginNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginNameNull() {
                this[this.tableTaskInfor.PluginNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.tableTaskInfor.PriorityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.tableTaskInfor.PriorityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsShowInFrequentTasksListNull() {
                return this.IsNull(this.tableTaskInfor.ShowInFrequentTasksListColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetShowInFrequentTasksListNull() {
                this[this.tableTaskInfor.ShowInFrequentTasksListColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsShowInMenusNull() {
                return this.IsNull(this.tableTaskInfor.ShowInMenusColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetShowInMenusNull() {
                this[this.tableTaskInfor.ShowInMenusColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStateNull() {
                return this.IsNull(this.tableTaskInfor.StateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStateNull() {
                this[this.tableTaskInfor.StateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSubCategoryKeyNull() {
                return this.IsNull(this.tableTaskInfor.SubCategoryKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSubCategoryKeyNull() {
                this[this.tableTaskInfor.SubCategoryKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTaskTypeNull() {
                return this.IsNull(this.tableTaskInfor.TaskTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTaskTypeNull() {
                this[this.tableTaskInfor.TaskTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrialFeatureNameNull() {
                return this.IsNull(this.tableTaskInfor.TrialFeatureNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrialFeatureNameNull() {
                this[this.tableTaskInfor.TrialFeatureNameColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class FileAssociationRow : global::System.Data.DataRow {
            
            private FileAssociationDataTable tableFileAssociation;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FileAssociationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFileAssociation = ((FileAssociationDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Extension {
                get {
                    if (this.IsExtensionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableFileAssociation.ExtensionColumn]));
                    }
                }
                set {
                    this[this.tableFileAssociation.ExtensionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PluginKey {
                get {
                    try {
                        return ((string)(this[this.tableFileAssociation.PluginKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PluginKey\' in table \'FileAssociation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFileAssociation.PluginKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Priority {
                get {
                    try {
                        return ((int)(this[this.tableFileAssociation.PriorityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Priority\' in table \'FileAssociation\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFileAssociation.PriorityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TaskKey {
                get {
                    if (this.IsTaskKeyNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableFileAssociation.TaskKeyColumn]));
                    }
                }
                set {
                    this[this.tableFileAssociation.TaskKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExtensionNull() {
                return this.IsNull(this.tableFileAssociation.ExtensionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetExtensionNull() {
                this[this.tableFileAssociation.ExtensionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPluginKeyNull() {
                return this.IsNull(this.tableFileAssociation.PluginKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPluginKeyNull() {
                this[this.tableFileAssociation.PluginKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return this.IsNull(this.tableFileAssociation.PriorityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                this[this.tableFileAssociation.PriorityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTaskKeyNull() {
                return this.IsNull(this.tableFileAssociation.TaskKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTaskKeyNull() {
                this[this.tableFileAssociation.TaskKeyColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class GuidePageTaskInforRow : global::System.Data.DataRow {
            
            private GuidePageTaskInforDataTable tableGuidePageTaskInfor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal GuidePageTaskInforRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableGuidePageTaskInfor = ((GuidePageTaskInforDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    if (this.IsDescriptionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.DescriptionColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    if (this.IsDisplayNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.DisplayNameColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HelpFile {
                get {
                    if (this.IsHelpFileNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.HelpFileColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.HelpFileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HelpTopic {
                get {
                    if (this.IsHelpTopicNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableGuidePageTaskInfor.HelpTopicColumn]));
                    }
                }
                set {
                    this[this.tableGuidePageTaskInfor.HelpTopicColumn] = value;
                }
            }
        }
    }
}
