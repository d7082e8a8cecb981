/*
 * Wraps one row of the flattened Quick Find results tree, either a group header or a file item at
 * a given depth. Display properties forward to the wrapped QuickFindItem. Setting IsExpanded
 * raises PropertyChanged so that QuickFindData can insert or remove the header's child rows.
 * Value, level, group name and type are fixed at construction.
 */
using System;
using System.ComponentModel;

namespace RcAudio
{
     /*
      * This class wraps a single Quick Find result or a group header of the results tree.
      * It provides easy access to common file properties and to the holder state
      */
     public class QuickFindItemHolder : INotifyPropertyChanged
     {
 
         public enum HolderType
         {
             HT_GroupHeader,
             HT_GroupItem,
             /// <summary>
             /// This alias has the same value as HT_GroupHeader, so comparisons cannot tell the two
             /// apart.
             /// </summary>
             HT_RootItem = HT_GroupHeader
         };

         /// <summary>
         /// For headers this is whatever OnPreAddRootQuickFindItemHolder returns, or null if no
         /// handler is attached. The forwarding properties below dereference it.
         /// </summary>
         private QuickFindItem _Value = null;

         /// <summary>
         /// Headers and ungrouped items are level 0, and children get their parent's level plus
         /// one. QuickFindData compares levels to find where a header's child rows end.
         /// </summary>
         private int _Level;

         private bool _IsExpanded = false; // Default collapsed

         private string _GroupName = null;
         
         private HolderType _ItemHolderType;
         
         public QuickFindItem Value
         {
             get { return _Value; }
         }

         public string Time
         {
             get 
             {
                 // Only group items show a duration; headers return an empty string.
                 if(_ItemHolderType == HolderType.HT_GroupItem)
                 return _Value.Duration;
                 else
                     return string.Empty;
             }
         }

         public string Filename
         {
             get { return _Value.Filename; }
         }

         public string Artist
         {
             get { return _Value.Artist; }
         }

         public string Type
         {
             get { return _Value.Type; }
         }

         public long DurationSeconds
         {
             get { return _Value.DurationSeconds; }
         }

         public string Album
         {
             get { return _Value.Album; }
         }
         /*
          * The Name property is applicable for group header items only
          */
         public string Name
         {
             get
             {
                 // Level-0 headers return the group name passed to the constructor; every other
                 // row forwards to Value.Name.
                 if((_Level == 0) && (_ItemHolderType == HolderType.HT_GroupHeader))
                     return _GroupName;
                 else
                     return _Value.Name;
               
             }
         }
      
         public int Level
         {
             get { return _Level; }
         }
      
         public bool IsExpanded
         {
             get { return _IsExpanded; }
             // Raises the event even when the value is unchanged. QuickFindData skips
             // re-populating if child rows already follow the header.
             set { _IsExpanded = value; this.OnPropertyChanged("IsExpanded"); }
         }

         public HolderType ItemHolderType
         {
             get { return _ItemHolderType; }
         }
      
         public QuickFindItemHolder(QuickFindItem value, int level, string groupName, HolderType itemHolderType)
         {
             _Value = value;
             _Level = level;
             _GroupName = groupName;
             _ItemHolderType = itemHolderType;
         }

         // this holder supports PropertyChanged
         public event PropertyChangedEventHandler PropertyChanged;
         private void OnPropertyChanged(string propertyName)
         {
             if (this.PropertyChanged != null)
                 this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }

     }

}
