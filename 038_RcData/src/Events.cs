/*
 * Declares three delegate signatures: two take no arguments, one takes a sender and
 * ContainerSizeKBChangedEventArgs.
 */
namespace RcData 
{
    public delegate void FileContainerBusyBeginEventHandler();
    public delegate void FileContainerBusyEndEventHandler();
    public delegate void ContainerSizeKBChangedEventHandler(object sender, ContainerSizeKBChangedEventArgs e);
}
