/*
 * Reads a small XML plugin description from the plugin directory into an immutable value: the
 * plugin assembly name, its task key, a ShowMenu flag and a list of dependency assembly names. The
 * constructor sets defaults first, then parses the file only when it exists and has an .xml
 * extension. A parse error is traced, and whatever was read before it is kept. IsValid checks the
 * file system on each call, and Dependencies hands out a copy of the list.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

using Valletra.PluginFramework;

namespace PelvaNia
{
    ///<summary>
    ///This defines a Standalone Plugin for Plugin Loader to download from Online Services
    ///</summary>
    public struct StandalonePluginDefinition
    {
        private readonly string _DefinitionFile;
        private readonly string _Assembly;
        private readonly string _TaskKey;
        private readonly bool _ShowMenu;
        private readonly ArrayList _Dependencies;

        /// <example>
        ///   <Plugin>
        ///<!-- Plugin File Name-->
        ///<Assembly>StandAlonePlugin.dll</Assembly>
        ///<!-- This Key should exist in the plugin assembly itself-->
        ///<TaskGUID>{AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE}</TaskGUID>
        ///<!--ShowMenu: This indicates whether a Menu Item will show in ValletraCentral Help Menu to Load the plugin-->
        ///<ShowMenu>false</ShowMenu>
        ///<!-- add as much dependencies as needed-->
        ///<DependencyList>
        ///<Assembly>Dependancy.dll</Assembly>
        ///<!-- add as much dependencies as needed-->
        ///</DependencyList>
        ///</Plugin>
        /// </example>
        public StandalonePluginDefinition(string file)
        {
            // variables
            this._DefinitionFile = file;
            // A struct constructor must assign every field before it returns, so all defaults are
            // set before any path that skips or aborts parsing.
            this._Assembly = string.Empty;
            this._TaskKey = string.Empty;
            this._ShowMenu = false;
            this._Dependencies = new ArrayList();

            // file
            string path = Path.Combine(PluginMgr.Current.PluginDirectory, file);
            // The extension is lowercased before the test, so Plugin.XML passes; a missing file or
            // any other extension leaves all the defaults in place.
            if (!string.IsNullOrEmpty(file) && File.Exists(path) && Path.GetExtension(path).ToLower() == ".xml")
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;
                XmlReader reader;

                try
                {
                    reader = XmlReader.Create(path, settings);
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);

                    if ((doc.SelectSingleNode("/Plugin") as XmlElement) != null && (doc.SelectSingleNode("/Plugin") as XmlElement).HasChildNodes)
                    {
                        XmlElement p = doc.SelectSingleNode("/Plugin") as XmlElement;
                        XmlElement child;

                        // p.Name is Plugin, so this selects Plugin/Assembly relative to the
                        // document node and takes only the first match.
                        if (((child = doc.SelectSingleNode(p.Name + "/Assembly") as XmlElement) != null))
                        {
                            this._Assembly = child.InnerText;
                        }
                        if (((child = doc.SelectSingleNode(p.Name + "/TaskGUID") as XmlElement) != null))
                        {
                            this._TaskKey = child.InnerText;
                        }
                        if (((child = doc.SelectSingleNode(p.Name + "/ShowMenu") as XmlElement) != null))
                        {
                            // Convert.ToBoolean accepts true or false in any letter case; any
                            // other text throws FormatException, which is caught below, so the
                            // dependency list stays empty while Assembly and TaskKey keep the
                            // values already read.
                            this._ShowMenu = Convert.ToBoolean(child.InnerText);
                        }
                        if ((doc.SelectSingleNode(p.Name + "/DependencyList") as XmlElement) != null)
                        {
                            // The absolute path picks every Assembly element directly under
                            // DependencyList, in document order; for example, two entries give a
                            // two-item list.
                            foreach (XmlElement x in (doc.SelectSingleNode(p.Name + "/DependencyList") as XmlElement).SelectNodes("/" + p.Name + "/DependencyList/Assembly"))
                            {
                                this._Dependencies.Add(x.InnerText);
                            }
                        }
                    }
                    reader.Close();
                }
                catch (Exception ex)
                { UTrace.TraceOut.Error(ex); }
            }
        }

        #region Properties

        public string DefinitionFile
        {
            get { return this._DefinitionFile; }
        }

        public string Assembly
        {
            get { return this._Assembly; }
        }

        public string TaskKey
        {
            get { return this._TaskKey; }
        }

        public bool ShowMenu
        {
            get { return this._ShowMenu; }
        }

        public bool IsValid
        {
            get
            {
                bool isvalid = false;
                // Validity needs both names to be non-empty and the assembly file to be present in
                // the plugin directory at the time of the call; dependencies and ShowMenu are not
                // checked.
                if (!string.IsNullOrEmpty(this.Assembly) && !string.IsNullOrEmpty(this.TaskKey) && File.Exists(Path.Combine(PluginMgr.Current.PluginDirectory, this.Assembly)))
                    isvalid = true;
                return isvalid;
            }
        }

        public ArrayList Dependencies
        {
            get
            {
                // Clone makes a shallow copy, so callers can add or remove entries without
                // changing this definition's own list.
                return this._Dependencies.Clone() as ArrayList;
            }
        }

        #endregion // properties
    }
}
