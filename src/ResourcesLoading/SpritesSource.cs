/*
 * Returns the shared name-to-sprite dictionary that ResourcesCachedSource caches per folder path
 * under Resources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.ResourcesLoading
{
    public static class SpritesSource
    {
        public static IDictionary<string, Sprite> GetAll(string path)
        {
            return ResourcesCachedSource<Sprite>.Instance.GetAll(path);
        }
    }
}
