/*
 * Caches Unity Resources assets per asset type and per folder path. The first request for a path
 * loads every asset of type T there and indexes them by asset name. Later requests for the same
 * path return that same dictionary without loading again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.ResourcesLoading
{
    public class ResourcesCachedSource<T>
        where T : Object
    {
        /// <summary>
        /// A static field in a generic class exists once per closed type. Sprite and Texture2D
        /// therefore each get their own instance and their own cache.
        /// </summary>
        private static ResourcesCachedSource<T> _instance = new ResourcesCachedSource<T>();
        
        private IDictionary<string, IDictionary<string, T>> _dictionariesByPath = new Dictionary<string, IDictionary<string, T>>();

        private ResourcesCachedSource()
        {
        }

        public static ResourcesCachedSource<T> Instance
        {
            get
            {
                return _instance;
            }
        }

        public IDictionary<string, T> GetAll(string path)
        {
            IDictionary<string, T> dictionaryByName;
            if (!_dictionariesByPath.TryGetValue(path, out dictionaryByName))
            {
                dictionaryByName = new Dictionary<string, T>();
                
                T[] assets = Resources.LoadAll<T>(path);
                foreach (var asset in assets)
                {
                    // Dictionary.Add throws if two assets in the folder share a name. The path is
                    // only stored after the loop, so a throwing load leaves nothing cached and is
                    // retried on the next call.
                    dictionaryByName.Add(asset.name, asset);
                }

                _dictionariesByPath.Add(path, dictionaryByName);
            }
            // The cached dictionary itself is returned, so any caller that modifies it changes
            // what every later caller sees for that path.
            return dictionaryByName;
        }
    }
}
