/*
 * Root of the persisted story state; its constructor makes Output non-null from the start.
 */
using System;
namespace Passage.Assets.Scripts.Ftux.MainStory.Data.V3
{
    [Serializable]
    public class PersistentDataV3
    {
        public PersistentDataV3()
        {
            Output = new PersistentOutputDataV3();
        }

        public PersistentOutputDataV3 Output { get; set; }
    }
}
