/*
 * Process-wide singleton that keeps the main story's progress: the set of executed item names plus
 * persistent context data. On the first Host access it loads that state from storage, runs it
 * through the V1 to V2 and V2 to V3 converters when older keys are found, and deletes the older
 * keys. It then binds the state to MainStoryHostBehavior.Current and writes it back under the
 * version-3 keys. The static UpdateStory, VolatileContext and PersistentContext members all pass
 * through Host, so whichever of them is used first triggers that load.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory.Data;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class MainStoryProvider
    {
        /// <summary>
        /// The key-removal loop in Load runs from 1 to below this value. With 3, it deletes the
        /// version 1 and 2 keys.
        /// </summary>
        public const int CurrentVersion = 3;

        public static readonly MainStoryProvider Instance =
            new MainStoryProvider();

        public static void UpdateStory()
        {
            Instance.Host.Story.Update();
        }
        
        /// <summary>
        /// Volatile data is created fresh on every Load and is never serialized, so it lasts only
        /// for the session.
        /// </summary>
        public static VolatileData VolatileContext
        {
            get
            {
                return Instance.Host.Context.Volatile;
            }
        }

        public static Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3 PersistentContext
        {
            get
            {
                return Instance.Host.Context.Persistent;
            }
        }

        /// <summary>
        /// The {0} placeholder takes the version number. For example, version 2 yields the key with
        /// _V2 in place of _V{0}.
        /// </summary>
        public const string MainStoryExecutedStoryItemsPlayer_Vx_PrefsKey =
            "MainStoryExecutedStoryItems_V{0}--f16e-889a";
        public const string MainStoryContextPersistentDataPlayer_Vx_PrefsKey =
            "MainStoryContextPersistentData_V{0}--f16e-889a";

        /// <summary>
        /// Null until the first Host access; after that it is set once and never reassigned here.
        /// </summary>
        private MainStoryHostBehavior _host;

        public MainStoryProvider()
        {

        }

        protected IStorageManager StorageMgr
        {
            get
            {
                return GameManager.Instance.Storage;
            }
        }

        protected ISerializer Serializer
        {
            get
            {
                return GameManager.Instance.Serializer;
            }
        }

        /// <summary>
        /// The first access loads stored state and then reads MainStoryHostBehavior.Current, which
        /// must already exist. FillStory runs before SetContext so that every item it adds receives
        /// the context. Later accesses return the cached host without reloading.
        /// </summary>
        public MainStoryHostBehavior Host
        {
            get
            {
                if (_host == null)
                {
                    Load();

                    _host = MainStoryHostBehavior.Current;

                    _host.FillStory(ExecutedStoryItems);
                    _host.SetContext(Context);
                }

                return _host;
            }
        }

        /// <summary>
        /// The same set object is passed to FillStory and later grows when the host records
        /// executed items. PersistExecutedStoryItems writes whatever it holds at that moment.
        /// </summary>
        public HashSet<string> ExecutedStoryItems { get; set; }
        private MainStoryContext Context { get; set; }

        /// <summary>
        /// Saves both the executed items and the persistent context under the version-3 keys. Load
        /// saves once after loading; later progress is stored only when this is called.
        /// </summary>
        public void PersistState()
        {
            PersistExecutedStoryItems();
            PersistContext();
        }

        /// <summary>
        /// Stored versions are checked from oldest to newest. The first version with either key
        /// non-empty is deserialized, and newer keys are not read. For example, empty V1 keys and a
        /// non-empty V2 item string lead to deserializing both V2 strings and converting them to
        /// V3. When all six strings are empty, the player starts with an empty set and new V3 data.
        /// </summary>
        protected void Load()
        {
            HashSet<string> storyV1ExecutedStoryItems = null;
            HashSet<string> storyV2ExecutedStoryItems = null;
            HashSet<string> storyV3ExecutedStoryItems = null;
            Passage.Assets.Scripts.Ftux.MainStory.Data.V1.PersistentDataV1 persistentDataV1 = null;
            Passage.Assets.Scripts.Ftux.MainStory.Data.V2.PersistentDataV2 persistentDataV2 = null;
            Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3 persistentDataV3 = null;

            var executedStoryItemsPlayerPrefsV1 =
                StorageMgr.GetStorageString(
                    MainStoryExecutedStoryItemsPlayerPrefsKey(1));
            var persistentContextPlayerPrefsV1 =
                StorageMgr.GetStorageString(
                    MainStoryContextPersistentDataPlayerPrefsKey(1));

            // When only one of the pair is non-empty, the other string is still passed to the
            // serializer, and its result decides whether the conversion below runs.
            if (!string.IsNullOrEmpty(executedStoryItemsPlayerPrefsV1)
                || !string.IsNullOrEmpty(persistentContextPlayerPrefsV1))
            {
                storyV1ExecutedStoryItems =
                    DeserializeExecutedStoryItems(executedStoryItemsPlayerPrefsV1);
                persistentDataV1 =
                    DeserializeContextPersistentDataV1(persistentContextPlayerPrefsV1);
            }
            else
            {
                var executedStoryItemsPlayerPrefsV2 =
                    StorageMgr.GetStorageString(
                        MainStoryExecutedStoryItemsPlayerPrefsKey(2));
                var persistentContextPlayerPrefsV2 =
                    StorageMgr.GetStorageString(
                        MainStoryContextPersistentDataPlayerPrefsKey(2));

                if (!string.IsNullOrEmpty(executedStoryItemsPlayerPrefsV2)
                    || !string.IsNullOrEmpty(persistentContextPlayerPrefsV2))
                {
                    storyV2ExecutedStoryItems =
                        DeserializeExecutedStoryItems(executedStoryItemsPlayerPrefsV2);
                    persistentDataV2 =
                        DeserializeContextPersistentDataV2(persistentContextPlayerPrefsV2);
                }
                else
                {
                    var executedStoryItemsPlayerPrefsV3 =
                        StorageMgr.GetStorageString(
                            MainStoryExecutedStoryItemsPlayerPrefsKey(3));
                    var persistentContextPlayerPrefsV3 =
                        StorageMgr.GetStorageString(
                            MainStoryContextPersistentDataPlayerPrefsKey(3));

                    if (!string.IsNullOrEmpty(executedStoryItemsPlayerPrefsV3)
                        || !string.IsNullOrEmpty(persistentContextPlayerPrefsV3))
                    {
                        storyV3ExecutedStoryItems =
                            DeserializeExecutedStoryItems(executedStoryItemsPlayerPrefsV3);
                        persistentDataV3 =
                            DeserializeContextPersistentDataV3(persistentContextPlayerPrefsV3);
                    }
                    else
                    {
                        storyV3ExecutedStoryItems = new HashSet<string>();
                        persistentDataV3 = new Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3();
                    }
                }
            }

            // V1 data converted here fills the V2 variables, so the next block carries it on to V3
            // in the same load.
            if (persistentDataV1 != null && storyV1ExecutedStoryItems != null)
            {
                Migration.StoryV1toV2Converter.Convert(
                    persistentDataV1,
                    out persistentDataV2,
                    storyV1ExecutedStoryItems,
                    out storyV2ExecutedStoryItems);
            }

            // Each conversion runs only when both parts for that version are non-null.
            if (persistentDataV2 != null && storyV2ExecutedStoryItems != null)
            {
                Migration.StoryV2toV3Converter.Convert(
                    persistentDataV2,
                    out persistentDataV3,
                    storyV2ExecutedStoryItems,
                    out storyV3ExecutedStoryItems);
            }

            // Runs for every load, whichever version was found. The version-3 keys are not removed
            // here; they are rewritten just below.
            for (var i = 1; i < MainStoryProvider.CurrentVersion; i++)
            {
                StorageMgr.RemoveStorageValue(
                    MainStoryExecutedStoryItemsPlayerPrefsKey(i));
                StorageMgr.RemoveStorageValue(
                    MainStoryContextPersistentDataPlayerPrefsKey(i));
            }

            this.ExecutedStoryItems =
                storyV3ExecutedStoryItems;
            // A new context is built on every load, with fresh volatile data and the loaded or
            // converted V3 persistent data.
            this.Context = new MainStoryContext
            {
                Volatile = new VolatileData(),
                Persistent = persistentDataV3
            };

            // Writes the migrated or newly created state under the version-3 keys, after the older
            // keys were removed above.
            PersistExecutedStoryItems();
            PersistContext();
        }

        protected void PersistExecutedStoryItems()
        {
            var executedStoryItemsPlayer =
                SerializeExecutedStoryItems(ExecutedStoryItems);

            // Writes to key version 3 as a literal number, not through CurrentVersion.
            StorageMgr.SetStorageValue(
                MainStoryExecutedStoryItemsPlayerPrefsKey(3),
                executedStoryItemsPlayer);
        }

        protected void PersistContext()
        {
            // Only the persistent part of the context is serialized; the volatile data is never
            // stored.
            var contextPersistentData =
                SerializeContextPersistentData(
                    Context.Persistent);

            StorageMgr.SetStorageValue(
                MainStoryContextPersistentDataPlayerPrefsKey(3),
                contextPersistentData);
        }

        private string SerializeExecutedStoryItems(
            HashSet<string> data)
        {
            return
                Serializer.Serialize<HashSet<string>>(
                    data);
        }

        private HashSet<string> DeserializeExecutedStoryItems(
            string data)
        {
            return
                Serializer.Deserialize<HashSet<string>>(
                    data);
        }

        private string SerializeContextPersistentData(
            Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3 data)
        {
            return
                Serializer.Serialize<Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3>(
                    data);
        }

        /// <summary>
        /// Each stored version is deserialized into its own data type, and only the V3 type is ever
        /// serialized back.
        /// </summary>
        private Passage.Assets.Scripts.Ftux.MainStory.Data.V1.PersistentDataV1 DeserializeContextPersistentDataV1(
            string data)
        {
            return
                Serializer.Deserialize<Passage.Assets.Scripts.Ftux.MainStory.Data.V1.PersistentDataV1>(
                    data);
        }

        private Passage.Assets.Scripts.Ftux.MainStory.Data.V2.PersistentDataV2 DeserializeContextPersistentDataV2(
            string data)
        {
            return
                Serializer.Deserialize<Passage.Assets.Scripts.Ftux.MainStory.Data.V2.PersistentDataV2>(
                    data);
        }

        private Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3 DeserializeContextPersistentDataV3(
            string data)
        {
            return
                Serializer.Deserialize<Passage.Assets.Scripts.Ftux.MainStory.Data.V3.PersistentDataV3>(
                    data);
        }

        /// <summary>
        /// Fills the version into the executed-items key template; the same suffix is used for
        /// every version.
        /// </summary>
        private string MainStoryExecutedStoryItemsPlayerPrefsKey(
            int version)
        {
            return
                string.Format(
                    MainStoryExecutedStoryItemsPlayer_Vx_PrefsKey, version);
        }

        private string MainStoryContextPersistentDataPlayerPrefsKey(
            int version)
        {
            return
                string.Format(
                    MainStoryContextPersistentDataPlayer_Vx_PrefsKey, version);
        }
    }
}
