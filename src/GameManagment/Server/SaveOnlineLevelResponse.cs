/*
 * Reports whether the online-level save succeeded, through the single isSuccess flag.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class SaveOnlineLevelResponse
    {
        public SaveOnlineLevelResponse()
        {
        }

        [FullSerializer.fsProperty("isSuccess")]
        public bool IsSuccess { get; set; }
    }
}
