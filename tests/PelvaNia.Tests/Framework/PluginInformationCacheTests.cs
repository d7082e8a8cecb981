/*
 * Builds plugin and icon datasets by hand, writes them as XML with schema to the paths
 * PluginInformation exposes, and reads them back through new PluginInformation instances.
 * WriteCache fills plugin P1 with three tasks, one embedded-task row, one file association and one
 * task icon, and writes the success tag only when asked. The constructor and Dispose both delete
 * the two files, so a test starts without a cache from an earlier test and leaves none behind.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Valletra.PluginFramework;
using Valletra.PluginFramework.InforDatasets;
using Xunit;

namespace PelvaNia.Tests.Framework
{
    /// <summary>
    /// The plugin-information cache: filled and written as Plugin.Load(path, true) and
    /// Plugin.SavePluginsInforIntoFiles do, marked by WriteInfoFilesSuccessTag, and read back
    /// through PluginInformation as PluginMgr.ValidatePluginInfoFile and AddPluginFromInforFile do.
    /// </summary>
    public class PluginInformationCacheTests : IDisposable
    {
        /// <summary>
        /// Only its two file paths are used; reads go through separate instances created after the
        /// files are written.
        /// </summary>
        readonly PluginInformation _Files = new PluginInformation();

        /// <summary>
        /// File.Delete does nothing for a missing file, so clearing at construction is harmless on
        /// a clean start.
        /// </summary>
        public PluginInformationCacheTests() { Dispose(); }

        public void Dispose()
        {
            File.Delete(_Files.PluginsInforFileFullName);
            File.Delete(_Files.IconsInforFileFullName);
        }

        /// <summary>
        /// The one priority goes into two columns: FrequentTasksPriority takes it cast to int, so
        /// 0xFFFFFFFF is stored as -1, while CategoryFeaturedTasksPriority takes the value without
        /// a cast.
        /// </summary>
        static PluginsInfor.TaskInforRow AddTask(PluginsInfor plugins, string key, PluginsInfor.TaskType type, uint frequentPriority)
        {
            PluginsInfor.TaskInforRow task = plugins.TaskInfor.NewTaskInforRow();
            task.Key = key;
            task.PluginKey = "P1";
            task.TaskType = (short)type;
            task.FrequentTasksPriority = (int)frequentPriority;
            task.CategoryFeaturedTasksPriority = frequentPriority;
            plugins.TaskInfor.AddTaskInforRow(task);
            return task;
        }

        void WriteCache(bool markSuccess)
        {
            PluginsInfor plugins = new PluginsInfor();
            IconsInfor icons = new IconsInfor();
            PluginsInfor.PlugInInforRow plugin = plugins.PlugInInfor.NewPlugInInforRow();
            plugin.Key = "P1";
            plugin.Name = "RcAudio";
            plugin.Version = "7.0.1.5";
            plugins.PlugInInfor.AddPlugInInforRow(plugin);

            // Read back as unsigned, these give the order Copy (2), Burn (16), Rip (0xFFFFFFFF).
            AddTask(plugins, "Burn", PluginsInfor.TaskType.EmbeddedTask, 0x10);
            AddTask(plugins, "Rip", PluginsInfor.TaskType.LauncherTask, 0xFFFFFFFF);
            AddTask(plugins, "Copy", PluginsInfor.TaskType.EmbeddedTask, 0x2);

            // Only Burn gets an embedded-task row and no launcher-task row is written, so the
            // launcher lookup for Burn returns null.
            PluginsInfor.EmbeddedTaskInforRow embedded = plugins.EmbeddedTaskInfor.NewEmbeddedTaskInforRow();
            embedded.Key = "Burn";
            embedded.PluginKey = "P1";
            embedded.BusyText = "Burning";
            embedded.CreateKind = (short)CreateKind.MultipleTimes;
            plugins.EmbeddedTaskInfor.AddEmbeddedTaskInforRow(embedded);

            PluginsInfor.FileAssociationRow association = plugins.FileAssociation.NewFileAssociationRow();
            association.Extension = ".wav";
            association.PluginKey = "P1";
            association.TaskKey = "Burn";
            association.Priority = 3;
            plugins.FileAssociation.AddFileAssociationRow(association);

            IconsInfor.TaskIconsInforRow icon = icons.TaskIconsInfor.NewTaskIconsInforRow();
            icon.Icon = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
            icon.IconName = "burn.png";
            icon.PluginKey = "P1";
            icon.TaskKey = "Burn";
            icons.TaskIconsInfor.AddTaskIconsInforRow(icon);

            plugins.WriteXml(_Files.PluginsInforFileFullName, XmlWriteMode.WriteSchema);
            icons.WriteXml(_Files.IconsInforFileFullName, XmlWriteMode.WriteSchema);
            // The tag comes from a separate instance after both files exist; without it
            // IsSuccessWriteInfoFile is false even though the files are complete.
            if (markSuccess)
                new PluginInformation().WriteInfoFilesSuccessTag();
        }

        [Fact]
        public void CacheWrittenAfterAScanIsReadBackWithItsTasks()
        {
            WriteCache(true);

            PluginInformation cache = new PluginInformation();
            Assert.True(cache.IsSuccessWriteInfoFile());
            Assert.Equal(new[] { "RcAudio" }, cache.GetPluginNames());
            Assert.Equal("7.0.1.5", cache.GetPluginVersion("RcAudio"));

            PluginsInfor.TaskInforRow burn = cache.GetTaskInfor("Burn");
            Assert.Equal((int)PluginsInfor.TaskType.EmbeddedTask, burn.TaskType);
            Assert.Equal("Burning", cache.GetEmbeddedTaskInfor("P1", "Burn").BusyText);
            Assert.Equal(CreateKind.MultipleTimes, (CreateKind)cache.GetEmbeddedTaskInfor("P1", "Burn").CreateKind);
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, cache.GetTaskInconInfor("P1", "Burn").Icon);
            Assert.Null(cache.GetLauncherTaskInfor("P1", "Burn"));
        }

        [Fact]
        public void CacheWithoutTheSuccessTagIsNotValid()
        {
            WriteCache(false);
            Assert.False(new PluginInformation().IsSuccessWriteInfoFile());
        }

        [Fact]
        public void FileAssociationsComeBackForTheirTaskOnly()
        {
            WriteCache(true);
            PluginInformation cache = new PluginInformation();

            PluginsInfor.FileAssociationRow row = cache.GetFileAssociationsInfor("P1", "Burn").Single();
            // Wrapping the stored ".wav" in a FileAssociation checks that CompareTo matches it
            // against "WAV" without case or dot, giving 0.
            FileAssociation association = new FileAssociation(row.Extension, "Burn", (uint)row.Priority);
            Assert.Equal(0, association.CompareTo("WAV"));
            // A task with no association rows gives null, not an empty sequence.
            Assert.Null(cache.GetFileAssociationsInfor("P1", "Rip"));
        }

        [Fact]
        public void FrequentTaskPrioritiesKeepTheirOrderThroughTheCache()
        {
            WriteCache(true);

            // Casting back to uint turns Rip's stored -1 into 0xFFFFFFFF, so Rip sorts last;
            // sorted as int it would come first.
            string[] order = new PluginInformation().GetTasksInfor("P1")
                .OrderBy(t => (uint)t.FrequentTasksPriority).Select(t => t.Key).ToArray();
            Assert.Equal(new[] { "Copy", "Burn", "Rip" }, order);
            Assert.Equal(0xFFFFFFFFu, new PluginInformation().GetTaskInfor("Rip").CategoryFeaturedTasksPriority);
        }
    }
}
