using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using Valletra.RCPlugin.RcSearchSupport;
using System.Collections.ObjectModel;

namespace RcAudio
{
     /*
      * 
      * This class represents a complete set of collapsible result holders for the Quick Find Results TreeView
      * A class instance is set as the ItemsSource of the TreeView and 
      * the ItemTemplate for the TreeView is bound to the CurrentQuickFindItemHolders collection property,
      * CurrentQuickFindItemHolders contains the set of collapsible result holders, specified by type QuickFindItemHolder
      * 
      */
     public class QuickFindData : INotifyPropertyChanged
     {
         private ObservableCollection<QuickFindItemHolder> _CurrentQuickFindItemHolders = null;

         private ICollectionView _CollectionView = null;
         public ICollectionView CollectionView
         {
             get { return _CollectionView; }
             set { _CollectionView = value; }
         }

         public ObservableCollection<QuickFindItemHolder> CurrentQuickFindItemHolders
         {
             get { return _CurrentQuickFindItemHolders; }
         }

         /*
          * Constructor
          * Initializes internal properties
          */
         public QuickFindData(ICollectionView view)
         {
             _CurrentQuickFindItemHolders = new ObservableCollection<QuickFindItemHolder>();
             _CollectionView = view; 
         }

         /*
          * This method clears all of the internal QuickFindItemHolder objects and repopulates based on the CollectionView property.
          * The CollectionView property returns a grouped CollectionView, so
          * the groups are iterated over to get the groups names and create the root collapsible holders which are stored internally in
          * _CurrentQuickFindItemHolders
         */
         public void Refresh()
         {

             // Sized to the current holder count, which is the most expanded header names there
             // can be.
             string[] selectedHolders = new string[_CurrentQuickFindItemHolders.Count];

             int j = 0;

             // get all the selected group items before add new items
             if (_CollectionView != null && _CollectionView.Groups != null)
             {
                 // Only expanded group headers are recorded, so their expansion can be restored
                 // after the list is rebuilt.
                 foreach (QuickFindItemHolder holder in _CurrentQuickFindItemHolders)
                 {
                     if (holder.ItemHolderType == QuickFindItemHolder.HolderType.HT_GroupHeader && holder.IsExpanded)
                     {
                         selectedHolders[j++] = holder.Name;
                     }
                 }
             }

             // clear all the current items
             int count = _CurrentQuickFindItemHolders.Count;
             // Removing one row at a time raises one Remove notification per row, where Clear
             // would raise a single Reset.
             for (int i = 0; i < count; i++)
             {
                 _CurrentQuickFindItemHolders.RemoveAt(0);
             }

             if (_CollectionView != null && _CollectionView.Groups != null)
             {
                 // check for grouping
                 foreach (CollectionViewGroup group in _CollectionView.Groups)
                 {
                     // check if the group was previously selected
                     bool isSelected = false;
                     for (int k = 0; k < j; k++)
                     {
                         // This matches only when the group name is itself a string with the same
                         // text.
                         if (selectedHolders[k].Equals(group.Name))
                         {
                             isSelected = true;
                             break;
                         }
                     }
                     // add new item with the selected flag
                     AddRootQuickFindItemHolder(group.Name.ToString(), isSelected);
                 }
             }
                 // grouping didn't work so just show all files
             else
             {
                 // Without groups, every item becomes a level-0 HT_GroupItem row. The loop ends
                 // when moving past the last item leaves CurrentItem null, and it leaves the
                 // view's current position there.
                 if (_CollectionView.MoveCurrentToFirst() == true)
                 {
                     while (_CollectionView.CurrentItem != null)
                     {
                         _CurrentQuickFindItemHolders.Add(new QuickFindItemHolder((QuickFindItem)_CollectionView.CurrentItem, 0, null, QuickFindItemHolder.HolderType.HT_GroupItem));
                         _CollectionView.MoveCurrentToNext();
                     }

                 }
             }         
         }

         private void AddRootQuickFindItemHolder(string groupName, bool isExpanded)
         {    
              QuickFindItem rootQuickFindItem = null;
              // this gives the plugin client a chance to modify the group name and 
              // the rootQuickFindItem
              if (OnPreAddRootQuickFindItemHolder != null)
              {
                  // The handler may replace the group name and supply the header's item. Without a
                  // handler the header holds no QuickFindItem, only its group name.
                  groupName = OnPreAddRootQuickFindItemHolder(groupName, out rootQuickFindItem);
              } 
             
              // create the root holder
              QuickFindItemHolder item =
                  new QuickFindItemHolder(rootQuickFindItem, 0, groupName, QuickFindItemHolder.HolderType.HT_GroupHeader);

              // add a handler to listen for property changes for each root holder
              item.PropertyChanged += new PropertyChangedEventHandler(RootQuickFindItemHolder_PropertyChanged);
              _CurrentQuickFindItemHolders.Add(item);
              // Set only after the handler is attached and the header is in the list. Setting it
              // true then inserts the child rows straight after this header, because
              // PopulateSubQuickFindItemHolder looks up the header's index.
              item.IsExpanded = isExpanded;
         }
        
        /*
         * This method insert a set of QuickFindItemHolders into the ObservableCollection after the given
         * root element based on the group files that are found from the CollectionView property
         * This is activated when the holder is expanded and deactivated when collapsed.
         */
         private void PopulateSubQuickFindItemHolder(QuickFindItemHolder rootQuickFindItemHolder)
         {            
             // The IsExpanded setter fires on every assignment. Rows are added only when no deeper
             // row already follows the header, so repeated expands never duplicate children.
             int index = _CurrentQuickFindItemHolders.IndexOf(rootQuickFindItemHolder);

             // check if we can expand. the index should not be the last
             // item in the set and the next item in the list must have a
             // different level (i.e. parent level).
             if (index == _CurrentQuickFindItemHolders.Count - 1 ||
                  _CurrentQuickFindItemHolders[index + 1].Level <= rootQuickFindItemHolder.Level)
             {             
                 // find the group based on the group name
                 IEnumerator<Object> itor = _CollectionView.Groups.GetEnumerator();
                 CollectionViewGroup group = null;
                 // The group is found by comparing the text of its name with the header's Name.
                 while (itor.MoveNext())
                 {
                     CollectionViewGroup candidate = (CollectionViewGroup)itor.Current;
                     if (rootQuickFindItemHolder.Name.Equals(candidate.Name.ToString()))
                     {
                         group = candidate;
                         break;
                     }
                 }

                 // check if the items inside this group need to be
                 // overridden by the custom list.
                 IEnumerator<Object> custItor = null;
                 if (OnPrePopulateSubQuickFindItemHolder != null)
                 {
                     // The handler's collection replaces the group's own items and is keyed by the
                     // header's Filename. Its elements are cast to QuickFindItem below.
                     // A playlist that fails to parse comes back as null and adds no rows.
                     ObservableCollection<Object> custItems = OnPrePopulateSubQuickFindItemHolder(rootQuickFindItemHolder.Filename);
                     custItor = custItems != null ? custItems.GetEnumerator() : null;
                 }
                 else
                 {
                     // set to group item enumerator
                     custItor = group != null ? group.Items.GetEnumerator() : null;
                 }

                 // Each insert goes right after the previous one, so the items keep their order
                 // one level below the header. For a header at index 3, three items land at 4, 5
                 // and 6.
                 int subIndex = 0;
                 while (custItor != null && custItor.MoveNext())
                 {
                     QuickFindItem file = (QuickFindItem)custItor.Current;
                     _CurrentQuickFindItemHolders.Insert(index + subIndex + 1, new QuickFindItemHolder(file, rootQuickFindItemHolder.Level + 1, null, QuickFindItemHolder.HolderType.HT_GroupItem));
                     subIndex++;
                 }
             }
         }

         /*
          * This method is activated when the holder lable is collapsed, the set of item holders created 
          * for the holder are removed from the collection based on the level and position of the 
          * holder within the collection
          * 
          */
         private void ClearSubQuickFindItemHolder(QuickFindItemHolder rootQuickFindItemHolder)
         {            
             // The header's children are the contiguous run of deeper rows after it. The run ends
             // at the next row of the same or a shallower level.
             int index = _CurrentQuickFindItemHolders.IndexOf(rootQuickFindItemHolder) + 1;

             while (index < CurrentQuickFindItemHolders.Count && _CurrentQuickFindItemHolders[index].Level > rootQuickFindItemHolder.Level)
             {
                 // Removing always at the same index works because the following rows shift down.
                 _CurrentQuickFindItemHolders.RemoveAt(index);
             }
         }

         /*
          * Prop Changed handler for the root holders
          */
         private void RootQuickFindItemHolder_PropertyChanged(object sender, PropertyChangedEventArgs e)
         {            
             // Only expand and collapse changes act on the list.
             if (e.PropertyName == "IsExpanded")
             {
                 QuickFindItemHolder item = (QuickFindItemHolder)sender;

                 if (item.IsExpanded)
                 {
                     PopulateSubQuickFindItemHolder(item);
                 }
                 else
                 {
                     ClearSubQuickFindItemHolder(item);
                 }
             }
         }

         /*
          *  Event handler registration for INotify prop changed
          */
         public event PropertyChangedEventHandler PropertyChanged;
        
         /*
          * Method to fire the prop changed event
          */
         private void OnPropertyChanged(string propertyName)
         {
             if (this.PropertyChanged != null)
                 this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }

         /// <summary>
         /// Returns the group name to display. The out item becomes the header's Value.
         /// </summary>
         public delegate string OnPreAddRootQuickFindItemHolderHandler(string groupName, out QuickFindItem rootQuickFindItem);

         public event OnPreAddRootQuickFindItemHolderHandler OnPreAddRootQuickFindItemHolder;

         /// <summary>
         /// Returns the items to list under an expanded header, in place of the group's own items.
         /// </summary>
         public delegate ObservableCollection<Object> OnPrePopulateSubQuickFindItemHolderHandler(string filename);

         public event OnPrePopulateSubQuickFindItemHolderHandler OnPrePopulateSubQuickFindItemHolder;
        
     }

}
