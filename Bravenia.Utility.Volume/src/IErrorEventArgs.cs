/*
 * Error payload contract: a numeric error identifier plus a text description.
 */
namespace Bravenia.Utility.Volume
{
    public interface IErrorEventArgs
    {
        uint ErrorId { get;  }
        string What { get;  }
    }
}
