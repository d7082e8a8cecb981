/*
 * Maps one file extension to the key of the task that handles it, with a priority. Associations
 * are compared by extension alone, ignoring case and leading dots.
 */
using System;

namespace Valletra.PluginFramework
{
	public class FileAssociation: IComparable<string>, IComparable<FileAssociation>
	{
		string _Extension = string.Empty;
		string _TaskKey = string.Empty;
		uint _Priority = UInt32.MaxValue;

		public FileAssociation()
		{
		}
		public FileAssociation(string extension, string taskKey, UInt32 priority)
		{
			_Extension = FormatExtension (extension);
			_TaskKey = taskKey;
			_Priority = priority;
		}

		// IComparable<FileAssociation>
		public int CompareTo(FileAssociation target)
		{
			return String.Compare (this.Extension, FormatExtension(target.Extension), true);
		}

		// IComparable<string>
		public int CompareTo(string extension)
		{
			return String.Compare (this.Extension, FormatExtension (extension), true);
		}

		public string Extension
		{
			get { return _Extension; }
			set { _Extension = FormatExtension(value); }
		}

		public string TaskKey
		{
			get { return _TaskKey; }
			set { _TaskKey = value; }
		}

		public uint Priority
		{
			get { return _Priority; }
			set { _Priority = value; }
		}
		private string FormatExtension(string extension)
		{
			// Strips every leading dot, lowercases, and adds one dot: "TXT", ".txt" and "..Txt"
			// all become ".txt", and "" becomes ".". A null argument throws.
			return string.Format (".{0}",extension.TrimStart('.').ToLowerInvariant());
		}

	}
}
