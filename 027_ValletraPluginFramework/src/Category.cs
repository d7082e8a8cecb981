/*
 * Models the category tree that tasks are grouped under. Categories is an observable list of
 * Category objects searched by key, and each Category holds display text, icons, a priority and
 * its own child Categories, so the tree can nest to any depth. Every property setter raises
 * PropertyChanged with the property's name, so bound views refresh after each assignment. Icon and
 * WatermarkIcon are stored as WPF dependency properties, while the other values live in plain
 * fields.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;

namespace Valletra.PluginFramework
{
#region Hierarchy
	public class Categories : ObservableCollection<Category>
	{
		ReadOnlyObservableCollection<Category> _ReadonlyCategory;

		/// <summary>
		/// Scans the list in order using case-sensitive string equality and returns the first
		/// category whose Key matches. It returns null when none matches, so callers must check for
		/// null. Only direct members are searched, not their Children.
		/// </summary>
		public Category this[string categoryKey]
		{
			get
			{
				Category categoryMatch = null;
				foreach(Category curCategory in this)
				{
					if(curCategory.Key == categoryKey)
					{
						categoryMatch = curCategory;
						break;
					}
				}
				return categoryMatch;
			}
		}

		/// <summary>
		/// Built on first access and then cached, so every call returns the same wrapper. It is a
		/// live read-only view, so later Add or Remove calls on this collection show through it.
		/// </summary>
		public ReadOnlyObservableCollection<Category> AsReadonly
		{
			get
			{
				if(_ReadonlyCategory == null)
				{
					_ReadonlyCategory = new ReadOnlyObservableCollection<Category>(this);
				}
				return _ReadonlyCategory;
			}
		}
	}

	public class Category : DependencyObject, INotifyPropertyChanged
	{
		/// <summary>
		/// Both icons default to null. Their setters raise PropertyChanged as well as going through
		/// the dependency property system's own change tracking.
		/// </summary>
		public static DependencyProperty IconProperty =	DependencyProperty.Register("Icon",typeof(object),typeof(Category),new PropertyMetadata(null));
		public static DependencyProperty WatermarkIconProperty = DependencyProperty.Register("WatermarkIcon", typeof(object), typeof(Category), new PropertyMetadata(null));

		string	_MenuDisplayName = string.Empty;
		string	_DisplayName = string.Empty;
		string	_Tooltip = string.Empty;
		string	_Key = string.Empty;
		string	_Description = string.Empty;
		/// <summary>
		/// int.MaxValue converted to uint, so a new category starts at priority 2147483647.
		/// </summary>
		uint _Priority = int.MaxValue;
		Categories _Children = new Categories();
		GuidePageTask _GuidePageTask;
		DisplayLocation _DisplayLocation = DisplayLocation.FileMenuAndCategoryList;

		public Category()
		{
		}

		public override String ToString()
		{
			return DisplayName;
		}

		public string ToolTip
		{
			get { return _Tooltip; }
			set 
			{
				_Tooltip = value;
				NotifyPropertyChanged("ToolTip");
			}
		}

		public string Key
		{
			get { return _Key; }
			set 
			{
				_Key = value;
				NotifyPropertyChanged("Key");
			}
		}

		public object Icon
		{
			get { return GetValue(IconProperty); }
			set 
			{
				SetValue(IconProperty,value);
				NotifyPropertyChanged("Icon");
			}
		}

        public object WatermarkIcon
        {
            get { return GetValue(WatermarkIconProperty); }
            set
            {
                SetValue(WatermarkIconProperty, value);
                NotifyPropertyChanged("WatermarkIcon");
            }
        }

		public string DisplayName
		{
			get { return _DisplayName; }
			set 
			{
				_DisplayName = value;
				NotifyPropertyChanged("DisplayName");
			}
		}

		/// <summary>
		/// Falls back to DisplayName when no menu name was set, or when it was set to null or
		/// empty. For example, DisplayName "Photos" with no menu name shows "Photos".
		/// </summary>
		public string MenuDisplayName
		{
			get 
			{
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

		public string Description
		{
			get { return _Description; }
			set 
			{
				_Description = value;
				NotifyPropertyChanged("Description");
			}
		}

		public uint Priority
		{
			get { return _Priority; }
			set 
			{
				_Priority = value;
				NotifyPropertyChanged("Priority");
			}
		}

		public Categories Children
		{
			get { return _Children; }
		}

		public DisplayLocation DisplayLocation
		{
			get { return _DisplayLocation; }
			set 
			{
				_DisplayLocation = value;
				NotifyPropertyChanged("DisplayLocation");
			}
		}

		public GuidePageTask GuidePageTask
		{
			get { return _GuidePageTask; }
			set 
			{
				_GuidePageTask = value;
				NotifyPropertyChanged("GuidePageTask");
			}
		}
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged(string strName)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(strName));
		}
		#endregion

	}
	#endregion
}
