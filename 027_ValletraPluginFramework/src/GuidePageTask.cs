/*
 * A content task whose display name, description and icon are read from its category rather than
 * stored on the task, plus a help file and a help topic.
 */
namespace Valletra.PluginFramework
{
	public class GuidePageTask : ContentTask
	{
		string _HelpFile = string.Empty;
		string _HelpTopic = string.Empty;

		#region DisplayName
		override public string DisplayName	// Update Category's DisplayName instead
		{
			// Category is looked up from CategoryKey on each read, so the key must name a
			// registered category or this getter throws a NullReferenceException.
			get { return Category.DisplayName; }
		}
		#endregion // DisplayName

		#region Description
		override public string Description	// Update Category's Description instead
		{
			get { return Category.Description; }
		}
		#endregion // Description
		
		#region Icon
		override public object Icon	// Update Category's Icon instead
		{
			get { return Category.Icon; }
		}
		#endregion // Icon

		#region HelpFile
		public string HelpFile
		{
			get { return _HelpFile; }
			set { _HelpFile = value; }
		}
		#endregion // HelpFile

		#region HelpTopic
		public string HelpTopic
		{
			get { return _HelpTopic; }
			set { _HelpTopic = value; }
		}
		#endregion // HelpTopic
	}
}
