/*
 * Factory contract that returns an IMixerVolumeController for volume and mute control.
 */
using Bravenia.Utility.Volume;

namespace Bravenia.Utility.Volume
{
    public interface IVolumeFacade
    {
        IMixerVolumeController CreateMixerVolumeController();
    }

   
}
