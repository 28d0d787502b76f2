/*
 * Instantiates a prefab for a descriptor and then runs its setup steps in a fixed order:
 * InitializeAfterInstantiate, the optional destruction handler, each non-null creation handler,
 * and finally the register callback. The list overloads build one descriptor per level object and
 * forward each one to this single-object path. The shorter overloads pass null for the handlers
 * they lack. A missing behaviour component ends the spawn with an exception before any setup step
 * runs.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding
{
    /// <summary>
    /// Instantiates board object prefabs at their board cells. Each spawned object gets its
    /// descriptor (InitializeAfterInstantiate), then the optional destruction handler (run when
    /// it is destroyed) and the creation handlers in the given order, and is finally handed to
    /// the register callback given at construction.
    /// </summary>
    public class BoardBuilderObjectSpawner
    {
        /// <summary>
        /// Called last for every spawned object, after all of its handlers have run.
        /// </summary>
        private readonly Action<BoardObjectDescriptor, IBoardObject> _registerSpawnedBoardObject;

        public BoardBuilderObjectSpawner(Action<BoardObjectDescriptor, IBoardObject> registerSpawnedBoardObject)
        {
            _registerSpawnedBoardObject = registerSpawnedBoardObject;
        }

        public void SpawnBoardObjects<TLevelObject, TDescriptor, TBehavior>(GameObject prefab, IEnumerable<TLevelObject> levelObjects,
            Func<TLevelObject, TDescriptor> createDescriptor, params Action<TDescriptor, TBehavior>[] creationHandlers)
            where TDescriptor : BoardObjectDescriptor
            where TBehavior : BoardObjectBehavior, IBoardObjectInitializer<TDescriptor>
        {
            // Null binds to the destruction handler, so the spawned objects get no destroy task.
            SpawnBoardObjects(prefab, levelObjects, createDescriptor, null, creationHandlers);
        }

        public void SpawnBoardObjects<TLevelObject, TDescriptor, TBehavior>(GameObject prefab, IEnumerable<TLevelObject> levelObjects,
            Func<TLevelObject, TDescriptor> createDescriptor, Action<BoardObjectBehavior> destructionHandler,
            params Action<TDescriptor, TBehavior>[] creationHandlers)
            where TDescriptor : BoardObjectDescriptor
            where TBehavior : BoardObjectBehavior, IBoardObjectInitializer<TDescriptor>
        {
            // A null sequence spawns nothing, the same as an empty one.
            if (levelObjects == null)
            {
                return;
            }

            foreach (var levelObject in levelObjects)
            {
                // Descriptors are created one at a time, so a throw from createDescriptor or from
                // a spawn stops the loop, while the objects spawned before it stay spawned and
                // registered.
                SpawnBoardObject(prefab, createDescriptor(levelObject), destructionHandler, creationHandlers);
            }
        }

        public TBehavior SpawnBoardObject<TDescriptor, TBehavior>(GameObject prefab, TDescriptor descriptor)
            where TDescriptor : BoardObjectDescriptor
            where TBehavior : BoardObjectBehavior, IBoardObjectInitializer<TDescriptor>
        {
            // The null fills the destruction handler, and creationHandlers receives an empty
            // params array.
            return SpawnBoardObject<TDescriptor, TBehavior>(prefab, descriptor, null);
        }

        public TBehavior SpawnBoardObject<TDescriptor, TBehavior>(GameObject prefab, TDescriptor descriptor,
            Action<BoardObjectBehavior> destructionHandler, params Action<TDescriptor, TBehavior>[] creationHandlers)
            where TDescriptor : BoardObjectDescriptor
            where TBehavior : BoardObjectBehavior, IBoardObjectInitializer<TDescriptor>
        {
            var position = BW.BoardPositionToWorldPosition(descriptor.Position);
            // The instance is placed unrotated at its cell's world position.
            var gameObject = Object.Instantiate(prefab, position, Quaternion.identity);

            // GetComponent looks only on the instance's root object, so TBehavior must sit on the
            // prefab's root.
            var behavior = gameObject.GetComponent<TBehavior>();
            if (behavior == null)
            {
                throw new ComponentRequiredException(string.Format("Prefab {0} has no {1}.", prefab.name, typeof(TBehavior).Name));
            }

            // Runs before the handlers, so each handler sees a behaviour that already has its
            // descriptor.
            behavior.InitializeAfterInstantiate(descriptor);

            if (destructionHandler != null)
            {
                behavior.SetOnDestroyTask(destructionHandler);
            }

            // Guards the case where a caller passes null explicitly for the params array; null
            // entries inside the array are skipped one by one.
            if (creationHandlers != null)
            {
                foreach (var creationHandler in creationHandlers)
                {
                    if (creationHandler != null)
                    {
                        creationHandler(descriptor, behavior);
                    }
                }
            }

            // Registration comes after every handler, so the receiving callback gets a fully set
            // up object.
            _registerSpawnedBoardObject(descriptor, behavior);

            return behavior;
        }
    }
}
