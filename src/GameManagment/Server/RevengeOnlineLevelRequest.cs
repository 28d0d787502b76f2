/*
 * Asks for a revenge match against one player, identified only by the id passed to the
 * constructor.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class RevengeOnlineLevelRequest
    {
        public RevengeOnlineLevelRequest(string playerId)
        {
            PlayerId = playerId;
        }
        [FullSerializer.fsProperty("playerId")]
        public string PlayerId { get; set; }

    }
}
