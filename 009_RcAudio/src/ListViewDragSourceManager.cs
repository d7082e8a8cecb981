using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Collections.Generic;

using Valletra.WPF.Windows.Controls;
using PelvaNia.Framework;

namespace RcAudio
{
    /// <summary>
    /// Starts file drag operations from the selected items of a ListView.
    /// </summary>
    internal class ListViewDragSourceManager
    {
        /// <summary>
        /// Handlers turn the current selection into the file paths to drop. A null or empty result
        /// means no drag is started.
        /// </summary>
        public delegate string[] PrePerformDragOperationEventHandler(IList selectedItems);
        public event PrePerformDragOperationEventHandler PrePerformDragOperation;

        // Stores the ListView being managed by this manager object.
        private ListViewCtrl _ListView;

        // Stores the area around the point that the mouse was pressed down at 
        private Rect _DragBox;

        // Stores whether or not a drag operation could be started
        private bool _CanInitiateDrag;

        // Construct the new object with the given ListView.
        public ListViewDragSourceManager(ListViewCtrl listView)
        {
            _ListView = listView;
            // Preview (tunnelling) events reach the manager before the list and its items can mark
            // them handled.
            _ListView.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_ListView_MouseLeftButtonDown);
            _ListView.PreviewMouseMove += new MouseEventHandler(_ListView_MouseMove);
        }

        private void _ListView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UTrace.TraceOut.Info("--Entering _ListView_MouseLeftButtonDown()");
            ListViewItem item;
            // A drag may start only when the press lands on the list's items.
            _CanInitiateDrag = _ListView.IsMouseOverItems(out item);
            if (_CanInitiateDrag)
            {
                // The dead zone is twice the system minimum drag distance on each axis. For
                // example, a 4-pixel minimum gives an 8 by 8 box around the press, so small
                // jitters don't start a drag.
                double horizontalDragDistance = SystemParameters.MinimumHorizontalDragDistance * 2;
                double verticalDragDistance = SystemParameters.MinimumVerticalDragDistance * 2;
                Size dragSize = new Size(horizontalDragDistance, verticalDragDistance);
                _DragBox = new Rect(e.GetPosition(_ListView), dragSize);
                // Shifts the box so that its centre, not its corner, sits on the press point.
                _DragBox.Offset(_DragBox.Width / -2, _DragBox.Height / -2);
            }
            else
            {
                _DragBox = Rect.Empty;
                _CanInitiateDrag = false;
            }

            UTrace.TraceOut.Info("--Leaving _ListView_MouseLeftButtonDown()");
        }

        private void _ListView_MouseMove(object sender, MouseEventArgs e)
        {
            if (_CanStartDragOperation())
            {
                _InitializeDragOperation();
                _PerformDragOperation(e);
            }
        }

        // Determines whether or not a drag operation can be started
        private bool _CanStartDragOperation()
        {
            Point position = Mouse.GetPosition(_ListView);
            return (_CanInitiateDrag &&
                    _ListView.SelectedItems.Count > 0 &&
                    Mouse.LeftButton == MouseButtonState.Pressed &&
                    _DragBox != Rect.Empty &&
                    !_DragBox.Contains(position.X, position.Y));
        }

        private void _InitializeDragOperation()
        {
            // Cleared before the drag starts so later moves cannot start a second drag; a new
            // press is needed.
            _CanInitiateDrag = false;
        }

        private void _PerformDragOperation(MouseEventArgs e)
        {
            int count = _ListView.SelectedItems.Count;
            IDataObject dataObject = new DataObject();
          
            string[] dragPaths = null;
      
            if (PrePerformDragOperation != null)
            {
                // Call the event handler that has been setup to return the list 
                // of objects that can be dragged (i.e. file paths)
                dragPaths = PrePerformDragOperation(_ListView.SelectedItems);
            }

            if ((dragPaths!= null) && (dragPaths.Length > 0))
            {
                dataObject.SetData(DataFormats.FileDrop, dragPaths);

                try
                {
                    // Blocks until the drop ends. Exceptions are traced and swallowed so a failed
                    // drop does not escape the mouse handler.
                    DragDrop.DoDragDrop(_ListView, dataObject, DragDropEffects.Copy);
                }
                catch (Exception exception)
                {
                    UTrace.TraceOut.Error(exception);
                }
            } 
        }
    }
}
