/*
 * Volume change payload: bounds, current volume, mute state and a ChangedType value.
 */
using System;

namespace Bravenia.Utility.Volume
{
    public interface IVolumeEventArgs
    {
        int MinVolume { get;  }
        int MaxVolume { get;  }
        int Volume { get;  }
        bool IsMuting { get;  }
        ChangedType Type { get; }
    }
}
