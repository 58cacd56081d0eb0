/*
 * Delegate signatures for error notifications and for volume change notifications.
 */
namespace Bravenia.Utility.Volume
{
    public delegate void ErrorHandler(object sender, IErrorEventArgs param);

    public delegate void VolumeEventHandler(object Sender, IVolumeEventArgs Args);

    

    
}
