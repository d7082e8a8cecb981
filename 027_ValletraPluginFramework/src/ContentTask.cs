/*
 * Extends the base task with the content it opens: a content URI, a class name and the assembly
 * that holds that class. ClassAssemblyConverter lets a string in declarative data become the
 * ClassAssembly value. It loads a rooted path directly. Otherwise it looks for a name among
 * already-loaded assemblies, then in the plugin directory, then in the application directory.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace Valletra.PluginFramework
{
	public class ClassAssemblyConverter: TypeConverter 
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
            return base.CanConvertFrom(context, sourceType);
		}
		/// <summary>
		/// Returns null instead of throwing when no assembly is found. A name without an extension
		/// gets ".dll", so "Tools" is looked up as a loaded assembly named Tools and then as
		/// Tools.dll on disk. A name containing a dot, such as "My.Tools", counts as already having
		/// an extension and gets nothing appended.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				Assembly assy = null;
				string assyPath = (string)value;
				string extension = Path.GetExtension(assyPath);

				if (String.IsNullOrEmpty(extension) == true)
				{
					assyPath += ".dll";
				}

				if (Path.IsPathRooted(assyPath))
				{
					if (File.Exists(assyPath))
					{
						assy = Assembly.LoadFile(assyPath);
					}
				}
				else
				{
					// check the loaded assemblies by name
					Assembly[] assyList = AppDomain.CurrentDomain.GetAssemblies();
					foreach (Assembly curAssy in assyList)
					{
						// Compares against the original string, not the path with ".dll" added,
						// and ignores case.
						if (String.Compare(curAssy.GetName().Name, (string)value, true) == 0)
						{
							assy = curAssy;
							break;
						}
					}

					if (assy == null)
					{
                        // load from the plugin directory.
						string filePath = Path.Combine(PluginMgr.Current.PluginDirectory, assyPath);
						if (File.Exists(filePath))
						{
							assy = Assembly.LoadFile(filePath);
						}
						else
						{
							// then from the application directory
							filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), assyPath);
							if (File.Exists(filePath))
							{
								assy = Assembly.LoadFile(filePath);
							}
						}
					}
				}
				return assy;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	public class ContentTask : Task
	{
		Uri			_ContentUri;
		string		_ClassName;
		Assembly	_ClassAssembly;
		string		_ClassAssemblyLocation;
		bool		_ProjectSaveEnabled;

		#region ClassName
		public string ClassName
		{
			get { return _ClassName; }
			set { _ClassName = value; }
		}
		#endregion // ClassName

		#region ClassAssembly
		[TypeConverter (typeof (ClassAssemblyConverter))]
		public Assembly ClassAssembly
		{
			get { return _ClassAssembly; }
			set { _ClassAssembly = value; }
		}
		#endregion // ClassAssembly

		#region ClassAssemblyLocation
		public string ClassAssemblyLocation
		{
			get { return _ClassAssemblyLocation; }
			set { _ClassAssemblyLocation = value; }
		}
		#endregion // ClassAssemblyLocation

		#region ContentUri
		public Uri ContentUri
		{
			get { return _ContentUri; }
			set { _ContentUri = value; }
		}
		#endregion // ContentUri

		#region ProjectSaveEnabled
		public bool ProjectSaveEnabled
		{
			get { return _ProjectSaveEnabled; }
			set 
			{
				_ProjectSaveEnabled = value;
				// Only this property of ContentTask raises PropertyChanged; the others change
				// silently.
				NotifyPropertyChanged("ProjectSaveEnabled");
			}
		}
		#endregion // ProjectSaveEnabled
	}
}
