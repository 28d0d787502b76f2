/*
 * Stateless guard class whose Check method takes no input and returns no value.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory.Data;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class MainStoryIntegrityGuard
    {
        public MainStoryIntegrityGuard()
        {

        }

        public void Check()
        {
        }
    }
}
