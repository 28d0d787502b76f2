/*
 * Returns the shared name-to-texture dictionary that ResourcesCachedSource caches for a given
 * Resources folder path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.ResourcesLoading
{
    public static class TexturesSource
    {
        public static IDictionary<string, Texture2D> GetAll(string path)
        {
            return ResourcesCachedSource<Texture2D>.Instance.GetAll(path);
        }
    }
}
