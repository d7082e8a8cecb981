/*
 * Pairs a file path with a reference count. When a decrement drops the count below one, the path
 * is cleared and the file deleted, and any delete error is traced and swallowed. Constructors
 * start the count at zero, at a given value, or from a path-and-count key/value pair.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.IO;
#endregion

namespace RcAudio
{
	public class ExtractedTrackItem
	{
		#region Private Members

		private string _Path;
		private int _RefCount;
		#endregion
		
		#region Default Constructor
		public ExtractedTrackItem() { }
		#endregion
		
		#region Parameterized Constructors
		public ExtractedTrackItem(string strPath)
		{
			_Path = strPath;
			_RefCount = 0;
		}
		
		public ExtractedTrackItem(string strPath, int iRefCount)
		{
			_Path = strPath;
			_RefCount = iRefCount;
		}

		public ExtractedTrackItem( KeyValuePair<string, int> KVP )
		{
			_Path = KVP.Key;
			_RefCount = KVP.Value;
		}
		#endregion
		
		#region Accessors

		public string Path
		{
			set { _Path = value; }
			get { return _Path; }
		}

		public int ReferenceCount
		{
			get { return _RefCount; }
		}
		#endregion

		#region Counter Modifier Methods

		public void IncrementReferenceCount()
		{
			_RefCount++;
		}

		public void DecrementReferenceCount()
		{
			_RefCount--;

			// A count of 1 decremented to 0 triggers deletion. Path is cleared first, so the item
			// no longer names the file.
			if (_RefCount < 1 )
			{
				try
				{
					string PathName = _Path;
					_Path = "";
					File.Delete( PathName );
				}
				catch (Exception exc)
				{
					UTrace.TraceOut.Error(exc);
				}
			}
		}
		#endregion
	}
}
