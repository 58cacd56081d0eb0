/*
 * Contract for objects that publish error notifications through an ErrorHandler event.
 */
namespace Bravenia.Utility.Volume
{
    public interface IErrorNotifyHandler
    {
        event ErrorHandler OnErrorHandler;

    }
}
