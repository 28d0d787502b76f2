/*
 * Pairs the main story's volatile data with its persistent data in the version 3 layout.
 */
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;

namespace Passage.Assets.Scripts.Ftux.MainStory.Data
{
    public class MainStoryContext
    {
        public VolatileData Volatile { get; set; }
        public PersistentDataV3 Persistent { get; set; }
    }
}
