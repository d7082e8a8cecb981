/*
 * Chooses how each option task is drawn in the grouped options list. An item gets CategoryTemplate
 * when no item comes before it or when its category key differs from the one just before it; every
 * other item gets ItemTemplate. The previous item comes from the grouped view resource, found
 * through the item container. Example: tasks A and B in category 1, then C in category 2, render
 * as header, item, header.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Valletra.PluginFramework;

namespace PelvaNia
{
    public class OptionTaskTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _CategoryTemplate;
        public DataTemplate CategoryTemplate
        {
            get { return this._CategoryTemplate; }
            set { this._CategoryTemplate = value; }
        }

        private DataTemplate _ItemTemplate;
        public DataTemplate ItemTemplate
        {
            get { return this._ItemTemplate; }
            set { this._ItemTemplate = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template;

            OptionTask option = item as OptionTask;
            OptionTask previousOption = this.GetPreviousItem(item, container) as OptionTask;

            if ((null == previousOption) ||
                (option.CategoryKey != previousOption.CategoryKey))
            {
                template = this.CategoryTemplate;
            }
            else
            {
                template = this.ItemTemplate;
            }

            return template;
        }

        private object GetPreviousItem(object item, DependencyObject container)
        {
            FrameworkElement containerElement = container as FrameworkElement;
            System.Windows.Data.CollectionViewSource optionTaskSource =
                containerElement.TryFindResource("RcrOptionTasksGroupViewSource") as System.Windows.Data.CollectionViewSource;
            System.Windows.Data.ListCollectionView listView =
                optionTaskSource.View as System.Windows.Data.ListCollectionView;

            // IndexOf gives -1 for an item not in the view, which makes the index -2; such an
            // item, like the first item, has no previous item and gets the category template.
            int index = listView.IndexOf(item) - 1;
            object previousItem = null;

            if (index >= 0)
            {
                previousItem = listView.GetItemAt(index);
            }

            return previousItem;
        }
    }
}
