/*
 * Keeps at most one association per normalized extension, and lets a numerically lower priority
 * replace the stored one.
 */
using System;
using System.Collections.Generic;

namespace Valletra.PluginFramework
{
	public class FileAssociations
	{
		List<FileAssociation> _FileAssociationList = new List<FileAssociation>();

		/// <summary>
		/// Returns true only when the list changed. With an existing ".txt" entry at priority 5, a
		/// new one at 3 replaces it, while one at 5 or higher is ignored and logged.
		/// </summary>
		public bool Add(FileAssociation fileAssoc)
		{
			if (fileAssoc == null)
			{
				Framework.UTrace.TraceOut.Error ("FileAssociations.Add: input FileAssociation is null.  Ouch!");
				return false;
			}

			// Extension is normalized by its setter, so it is empty only on an instance whose
			// extension was never set.
			if (string.IsNullOrEmpty (fileAssoc.Extension) || string.IsNullOrEmpty (fileAssoc.TaskKey))
			{
				Framework.UTrace.TraceOut.Error ("FileAssociations.Add: missing Extension or TaskKey value.");
				return false;
			}

			bool retVal = false;
			FileAssociation existing = GetItem (fileAssoc.Extension);

			if (existing == null)
			{
				_FileAssociationList.Add (fileAssoc);
				retVal = true;
			}
			else if (fileAssoc.Priority < existing.Priority)
			{
				_FileAssociationList.Remove (existing);
				_FileAssociationList.Add (fileAssoc);
				retVal = true;
			}
			else
			{
				Framework.UTrace.TraceOut.Info ("FileAssociations.Add: Association \"{0}\" already exists of equal or lower numeric priority.",fileAssoc.Extension);
			}

			return retVal;
		}

		public FileAssociation GetItem(string fileExtension)
		{
			FileAssociation retVal = null;

			foreach (FileAssociation fa in _FileAssociationList)
			{
				if (fa.CompareTo (fileExtension) == 0)
				{
					retVal = fa;
					break;
				}
			}

			return retVal;
		}
	}
}
