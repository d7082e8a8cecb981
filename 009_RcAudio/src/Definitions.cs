using RCEngineLib;
using Valletra.RCPlugin.RcBurnSupport;

namespace RcAudio
{
    //Container size delegate
    public delegate void ContainerSizeKBChangedEventHandler(object sender, ContainerSizeKBChangedEventArgs e);
}
