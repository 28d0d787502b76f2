/*
 * A generic list wrapper that pairs a count with an array of GlobalEntityResponse<T>; the JSON key
 * entityList maps to EntityResponseList.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class GlobalEntityListResponse<T> where T : class
    {
        public GlobalEntityListResponse()
        {
        }

        /// <summary>
        /// The count comes from its own key, so nothing in this class keeps it equal to
        /// EntityResponseList.Length.
        /// </summary>
        [FullSerializer.fsProperty("entityListCount")]
        public int EntityListCount { get; set; }

        [FullSerializer.fsProperty("entityList")]
        public GlobalEntityResponse<T>[] EntityResponseList { get; set; }
    }
}
