/*
 * Event data carrying one long size, set once in the constructor and only readable afterwards.
 */
using System;

namespace RcData
{
    public class ContainerSizeKBChangedEventArgs : EventArgs
    {
        private readonly long _ContainerSizeKB;

        public ContainerSizeKBChangedEventArgs(long sizeKB)
        {
            _ContainerSizeKB = sizeKB;
        }

        public long ContainerSizeKB
        {
            get { return _ContainerSizeKB; }
        }
    }
}
