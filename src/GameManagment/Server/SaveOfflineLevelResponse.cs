/*
 * Carries only whether the offline-level save succeeded, under the key isSuccess.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class SaveOfflineLevelResponse
    {
        public SaveOfflineLevelResponse()
        {
        }

        [FullSerializer.fsProperty("isSuccess")]
        public bool IsSuccess { get; set; }
    }
}
