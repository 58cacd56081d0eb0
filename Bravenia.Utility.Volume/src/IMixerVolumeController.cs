/*
 * Mixer contract: read-only volume bounds, settable volume and mute state, plus a change event.
 */
namespace Bravenia.Utility.Volume
{
    public enum ChangedType
    {
        /// <summary>
        /// ctNone is zero, so it is the enum's default value.
        /// </summary>
        ctVolume = 1, ctMuting = 2, ctNone=0
    }

    public interface IMixerVolumeController
    {
        int MinVolume { get;   }
        int MaxVolume { get;   }
        int Volume { get; set;  }
        bool IsMuting { get; set;  }
        event VolumeEventHandler OnVolumeChangedEvent;
    }
}
