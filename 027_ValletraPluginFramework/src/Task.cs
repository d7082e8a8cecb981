/*
 * Base model for a task: identity and display text, category placement, priorities, a state and
 * file associations, with PropertyChanged raised by most setters. Category and SubCategory are not
 * stored but looked up through PluginMgr.Current.CategoryList on every read. Run count and last
 * run time live in a TaskTrackingInfo that is saved as XML in a per-task file beside the user's
 * configuration file. Assigning Key loads it and the finalizer writes it back, so Key should be
 * set before RunCount or LastRunTime, or a loaded file replaces those values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace Valletra.PluginFramework
{
	public class Task : INotifyPropertyChanged
	{
		public enum TaskState
		{
			Unknown,
			Normal,
			Hidden,
			Trial,
			TrialOver,
			OnlyShowInNewProjectMenu,
			OnlyShowInCategoryFeaturedTasksList,
			Disabled,
			Offline,
			NotApplicable,
			ProgramNotInstalled,
			TaskState_Idle,
			TaskState_Error
		}

		/// <summary>
		/// Serialized by XmlSerializer, which needs the public parameterless constructor and the
		/// public fields. LastRunTime starts at DateTime.MinValue.
		/// </summary>
		public class TaskTrackingInfo
		{
			public TaskTrackingInfo() {}

			public long RunCount = 0;
			public DateTime LastRunTime = new DateTime();
		}

		object		_Icon;
		TaskState	_State;
		bool		_NeedsAttention;
		Task.TaskTrackingInfo	_TaskTrackingInfo = new Task.TaskTrackingInfo();

		string _Key = string.Empty;

		#region Key
		// Unique Task identifier string
		public virtual string Key
		{
			get { return _Key; }
			// Each assignment reloads tracking info for the new key, replacing the current run
			// data when that key's file exists. This setter does not raise PropertyChanged.
			set { _Key = value; ReadTrackingInfo ();}
		}
		#endregion // Key

		#region MenuDisplayName	
		string _MenuDisplayName = string.Empty;
		public virtual string MenuDisplayName
		{
			get 
			{
				// An unset, null or empty menu name falls back to DisplayName.
				if(string.IsNullOrEmpty(_MenuDisplayName))
				{
					return _DisplayName;
				}
				else
				{
					return _MenuDisplayName;
				}
			}
            set 
			{
				_MenuDisplayName = value;
				NotifyPropertyChanged("MenuDisplayName");
			}
		}
		#endregion // MenuDisplayName

		#region DisplayName
		string			_DisplayName = string.Empty;
		public virtual string DisplayName
		{
			get { return _DisplayName; }
			set 
			{
				_DisplayName = value;
				NotifyPropertyChanged("DisplayName");
			}
		}
		#endregion // DisplayName

		#region Category
		public virtual Category Category
		{
			// Resolved on each read from CategoryKey; null when no top-level category has that
			// key.
			get { return PluginMgr.Current.CategoryList[this.CategoryKey]; }
		}
		#endregion // Category

		#region CategoryKey
		string _CategoryKey = string.Empty;
		public virtual string CategoryKey
		{
			get { return _CategoryKey; }
			set 
			{
				_CategoryKey = value;
				NotifyPropertyChanged("CategoryKey");
			}
		}
		#endregion // CategoryKey

		#region SubCategory
		public virtual Category SubCategory
		{
			get
			{
                // Falls back to Category when no child matches SubCategoryKey, so it is null only
                // when Category is null.
                if((this.Category != null) && (this.Category.Children != null))
                {
                    Category subCat = this.Category.Children[this.SubCategoryKey];
                    if(subCat != null)
                    {
                        return subCat;
                    }
                    return this.Category;
                }
                else
                {
                    return this.Category;
                }
			}
		}
		#endregion // SubCategory

		#region SubCategoryKey
		string _SubCategoryKey = string.Empty;
		public virtual string SubCategoryKey
		{
			get { return _SubCategoryKey; }
			set 
			{
				_SubCategoryKey = value;
				NotifyPropertyChanged("SubCategoryKey");
			}
		}
		#endregion // SubCategoryKey

		#region Priority
		/// <summary>
		/// All three priorities start at int.MaxValue converted to uint, which is 2147483647.
		/// </summary>
		uint _Priority = int.MaxValue;
		public virtual uint Priority
		{
			get { return _Priority; }
			set 
			{
				_Priority = value;
				NotifyPropertyChanged("Priority");
			}
		}
		#endregion // Priority

		#region CategoryFeaturedTasksPriority
		uint _CategoryFeaturedTasksPriority = int.MaxValue;
		public virtual uint CategoryFeaturedTasksPriority
		{
			get { return _CategoryFeaturedTasksPriority; }
			set 
			{
				_CategoryFeaturedTasksPriority = value;
				NotifyPropertyChanged("CategoryFeaturedTasksPriority");
			}
		}
		#endregion // CategoryFeaturedTasksPriority

		#region FrequentTasksPriority
		uint _FrequentTasksPriority = int.MaxValue;
		public virtual uint FrequentTasksPriority
		{
			get { return _FrequentTasksPriority; }
			set 
			{
				_FrequentTasksPriority = value;
				NotifyPropertyChanged("FrequentTasksPriority");
			}
		}
		#endregion // FrequentTasksPriority

		#region Description
		string _Description = string.Empty;
		public virtual string Description
		{
			get { return _Description; }
			set 
			{
				_Description = value;
				NotifyPropertyChanged("Description");
			}
		}
		#endregion // Description

		#region Icon
		public virtual object Icon
		{
			get { return _Icon; }
			set 
			{
				_Icon = value;
				NotifyPropertyChanged("Icon");
			}
		}
		#endregion // Icon

		#region State
		public virtual TaskState State
		{
			get { return _State; }
			set 
			{
				_State = value;
				NotifyPropertyChanged("State");
			}
		}
		#endregion // State

		#region TrialFeatureName
		string _TrialFeatureName = string.Empty;
		public virtual string TrialFeatureName
		{
			get { return _TrialFeatureName; }
			set
			{
				_TrialFeatureName = value;
			}
		}
		#endregion //TrialFeatureName

		#region RunCount
		public virtual long RunCount
		{
			get { return _TaskTrackingInfo.RunCount; }
			set
			{
				// RunCount only grows: at 5, assigning 3 keeps 5 and assigning 7 stores 7. No
				// PropertyChanged is raised here or by LastRunTime.
				if (_TaskTrackingInfo.RunCount < value)
				{
					_TaskTrackingInfo.RunCount = value;
				}
			}
		}
		#endregion //RunCount

		#region LastRunTime
		public virtual DateTime LastRunTime
		{
			get { return _TaskTrackingInfo.LastRunTime; }
			set
			{
				_TaskTrackingInfo.LastRunTime = value;
			}
		}
		#endregion //LastRunTime

		#region PluginKey
		/// <summary>
		/// Internal field, so code in this assembly sets it directly while other code can only read
		/// PluginKey.
		/// </summary>
		internal string _PluginKey = string.Empty;
		// Unique Plugin identifier string
		public virtual string PluginKey
		{
			get { return _PluginKey; }
		}
		#endregion // PluginKey

		#region FileAssociationList
		List<FileAssociation> _FileAssociationList = new List<FileAssociation>();
		// Associations this Task implements
		public virtual List<FileAssociation> FileAssociationList
		{
			// The default is an empty list. The getter returns the stored list itself, so callers
			// can add entries to it or replace it whole.
			get { return _FileAssociationList; }
			set { _FileAssociationList = value; }
		}
		#endregion // FileAssociationList

		#region ShowInMenus
		bool _ShowInMenus = true;
		public virtual bool ShowInMenus
		{
			get { return _ShowInMenus; }
			set { _ShowInMenus = value; }
		}
		#endregion // ShowInMenus

		#region IsLauncher
		public virtual bool IsLauncher
		{
			// True for LauncherTask and any type derived from it.
			get { return ((this is LauncherTask) ? true : false); }
		}
		#endregion // IsLauncher

		#region NeedsAttention
		public virtual bool NeedsAttention
		{
			get { return _NeedsAttention; }
			set
			{
				_NeedsAttention = value;
				NotifyPropertyChanged("NeedsAttention");
			}
		}
		#endregion // NeedsAttention

		#region ShowInFrequentTasksList
		bool _ShowInFrequentTasksList = true;
		public virtual bool ShowInFrequentTasksList
		{
			get { return _ShowInFrequentTasksList; }
			set
			{
				_ShowInFrequentTasksList = value;
				NotifyPropertyChanged("ShowInFrequentTasksList");
			}
		}
		#endregion // ShowInFrequentTasksList 

		#region EnableWriteTrackingInfo
		bool _EnableWriteTrackingInfo = true;
		public virtual bool EnableWriteTrackingInfo
		{
			get { return _EnableWriteTrackingInfo; }
			set 
			{
				_EnableWriteTrackingInfo = value; 
			}
		}
		#endregion // EnableWriteTrackingInfo

		public Task()
		{
		}

		/// <summary>
		/// Tracking info is written when the object is finalized, on the finalizer thread, at a
		/// time chosen by the garbage collector. Exceptions are caught because one escaping a
		/// finalizer ends the process.
		/// </summary>
		~Task()
		{
			// Setting EnableWriteTrackingInfo to false before finalization skips the write.
			if (EnableWriteTrackingInfo)
			{
				try
				{
					WriteTrackingInfo();
				}
				catch (Exception ex)
				{
					Framework.UTrace.TraceOut.Error(ex);
				}
			}
		}		

		public override string ToString()
		{
			return DisplayName;
		}


		/// <summary>
		/// Succeeds only when the per-user roaming-and-local configuration file already exists. The
		/// tracking file then sits in that file's folder, named after Key, so Key "Scan" maps to
		/// Scan.config there. On failure it logs, sets an empty path and returns false.
		/// </summary>
		private bool GetConfigFilePath(out string FilePath)
		{
			bool retVal = false;
			System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

			if ((config != null) && (File.Exists(config.FilePath)))
			{
				FilePath = Path.Combine(Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath), (Key + ".config"));
				retVal = true;
			}
			else
			{
				Framework.UTrace.TraceOut.Error("Unable to determine tracking info configuration file path for {0} ({1})", this.DisplayName, this.Key);
				FilePath = String.Empty;
			}

			return retVal;
		}
		/// <summary>
		/// Creates or overwrites the tracking file with the current run data. I/O and serialization
		/// errors propagate to the caller.
		/// </summary>
		private void WriteTrackingInfo()
		{

			string filePath;
			if (GetConfigFilePath(out filePath))
			{
				Framework.UTrace.TraceOut.Info("Writing tracking info for {0} ({1}) to {2}", this.DisplayName, this.Key, filePath);
				Framework.UTrace.TraceOut.Info("  RunCount={0}, LastRunTime={1}", _TaskTrackingInfo.RunCount, _TaskTrackingInfo.LastRunTime);

				XmlSerializer serializer = new XmlSerializer(typeof (Task.TaskTrackingInfo));

				if (serializer != null)
				{
					StreamWriter writer = new StreamWriter (filePath);

					if (writer != null)
					{
						serializer.Serialize (writer, _TaskTrackingInfo);
						writer.Close ();
					}
					else
					{
						Framework.UTrace.TraceOut.Error("Failed to create StreamWriter object from {0}!",filePath);
					}
				}
				else
				{
					Framework.UTrace.TraceOut.Error("Failed to create Xml Serialization object!");
				}
			}
		}

		private void ReadTrackingInfo()
		{
			string filePath;
			// Skipped for an empty Key, so the Key setter can be given an empty string without
			// touching disk.
			if ((String.IsNullOrEmpty(Key) == false) && (GetConfigFilePath(out filePath)))
			{
				if (System.IO.File.Exists(filePath))
				{
					Framework.UTrace.TraceOut.Info("Reading tracking info for {0} ({1}) from {2}", this.DisplayName, this.Key, filePath);

					try
					{
						XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Task.TaskTrackingInfo));

						if (serializer != null)
						{
							StreamReader reader = new StreamReader(filePath);

							if (reader != null)
							{
								// Replaces the tracking object, discarding any run data held
								// before Key was set.
								_TaskTrackingInfo = serializer.Deserialize(reader) as Task.TaskTrackingInfo;
								reader.Close();
							}
							else
							{
								Framework.UTrace.TraceOut.Error("Failed to create StreamReader object from {0}!",filePath);
							}
						}
						else
						{
							Framework.UTrace.TraceOut.Error("Failed to create Xml Serialization object! (Oh my!)");
						}
					}
					catch (Exception ex)
					{
						Framework.UTrace.TraceOut.Error(ex);
						// A corrupt or unreadable file resets run data to zero and
						// DateTime.MinValue rather than keeping the older values.
						_TaskTrackingInfo = new Task.TaskTrackingInfo();
					}
					Framework.UTrace.TraceOut.Info("  RunCount={0}, LastRunTime={1}", _TaskTrackingInfo.RunCount, _TaskTrackingInfo.LastRunTime);
				}
				else
				{
					// A missing file is only logged; the current run data is kept.
					Framework.UTrace.TraceOut.Info("Failed to read tracking info for {0} ({1}) {2} doesn't exist.", this.DisplayName, this.Key, filePath);
				}
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Protected so that subclasses such as ContentTask and EmbeddedTask raise the same event.
		/// Nothing is raised when there are no subscribers.
		/// </summary>
		protected void NotifyPropertyChanged(string strName)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(strName));
		}
		#endregion
	}
}
