/*
 * Recycles instances of one prefab. Setup creates an initial batch of inactive copies, Retrieve
 * pops one, reactivates and initializes it, and Return deactivates it and pushes it back. When
 * none are free the pool grows one object at a time up to a cap. Retrieve, Return and GetAllObject
 * throw until Setup has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Passage.Assets.Scripts.Logging;

using Object = UnityEngine.Object;

namespace Passage.Assets.Scripts.ObjectPooling
{
    public class Pool
    {
        private GameObject _prefab;
        /// <summary>
        /// _size counts instances created since the last Setup, not the free ones; a _maxSize of 0
        /// or less means no cap.
        /// </summary>
        private int _size;
        private int _maxSize;
        private Action<GameObject> _initializer;
        private bool _setup;
        private HashSet<GameObject> _allObjects;
        private Stack<GameObject> _availableObjects;

        public Pool(GameObject prefab)
        {
            _prefab = prefab;
            _allObjects = new HashSet<GameObject>();
            _availableObjects = new Stack<GameObject>();
        }

        public event EventHandler<PoolEventArgs> ObjectRetrieved;
        public event EventHandler<PoolEventArgs> ObjectReturned;

        public void Setup(int initialSize, int maxSize, Action<GameObject> initializer)
        {
            // Setup(5, 10, init) creates 5 objects, while Setup(20, 10, init) throws. Calling
            // Setup again first destroys every instance, including ones currently handed out.
            if (initialSize > maxSize && maxSize > 0)
            {
                throw new ArgumentOutOfRangeException("size");
            }

            foreach (var obj in _allObjects)
            {
                Object.Destroy(obj);
            }
            _allObjects.Clear();
            _availableObjects.Clear();

            _size = initialSize;
            _maxSize = maxSize;
            _initializer = initializer;

            for (var i = 0; i < _size; ++i)
            {
                AddNew();
            }

            _setup = true;
        }

        public void Destroy()
        {
            // Leaves the pool set up, empty and uncapped, so a later Retrieve creates new objects.
            Setup(0, 0, null);
        }

        public T Retrieve<T>(Vector3 initialPosition)
        {
            return Retrieve<T>(
                go => { go.transform.position = initialPosition; });
        }

        public T Retrieve<T>(Action<GameObject> initializer)
        {
            ThrowIfNotSetup();

            var go = Retrieve(initializer);
            if (go == null)
            {
                return default(T);
            }
            return go.GetComponent<T>();
        }

        public GameObject Retrieve(Vector3 initialPosition)
        {
            ThrowIfNotSetup();

            return Retrieve(
                go => { go.transform.position = initialPosition; });
        }

        public GameObject Retrieve(Action<GameObject> initializer)
        {
            ThrowIfNotSetup();

            if (AnyAvailableObjectExists())
            {
                var go = _availableObjects.Pop();

                go.SetActive(true);
                if (initializer != null)
                {
                    initializer(go);
                }

                // Unity calls Start by itself only once per component, so Start methods on reused
                // objects run again only through this message.
                go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);

                RaiseObjectRetrieved(go);

                return go;
            }

            // With a cap of 10 and all 10 handed out, it logs and returns null instead of growing.
            if (_size == _maxSize && _maxSize > 0)
            {
                LogDispatcher.Log(LogLevel.Info, "GAME OBJECT POOL HAS NO MORE AVAILABLE OBJECTS !!!", LogTag.ObjectsPooling);
                return null;
            }

            ++_size;
            AddNew();

            // The recursive call now finds the new object on the stack and takes the path above.
            return Retrieve(initializer);
        }

        public void Return(GameObject gameObject)
        {
            ThrowIfNotSetup();

            if (_allObjects.Contains(gameObject))
            {
                // Detaching keeps the stored object from being destroyed along with, or moved by,
                // the hierarchy it was placed in.
                gameObject.transform.SetParent(null);
                gameObject.SetActive(false);
                _availableObjects.Push(gameObject);

                RaiseObjectReturned(gameObject);
                GameObjectsLifeCycleEventAggregator.NotifyRecycled(gameObject);
            }
        }

        public HashSet<GameObject> GetAllObject()
        {
            ThrowIfNotSetup();
            return _allObjects;
        }

        protected void AddNew()
        {
            var go = Object.Instantiate(_prefab);
            go.SetActive(false);
            // Gives names like "Bullet 3 @ 12.5": the prefab name, the count before adding, and
            // seconds since the level loaded.
            go.name = _prefab.name + " " + _allObjects.Count + " @ " + Time.timeSinceLevelLoad;
            go.AddComponent<PooledObject>().Pool = this;

            // The Setup initializer runs once per new instance, while the one passed to Retrieve
            // runs on every retrieval.
            if (_initializer != null)
            {
                _initializer(go);
            }

            _allObjects.Add(go);
            _availableObjects.Push(go);
        }

        private bool AnyAvailableObjectExists()
        {
            return _availableObjects.Count > 0;
        }

        private void RaiseObjectRetrieved(GameObject gameObject)
        {
            if (ObjectRetrieved != null)
            {
                ObjectRetrieved(this, new PoolEventArgs(this, gameObject));
            }
        }

        private void RaiseObjectReturned(GameObject gameObject)
        {
            if (ObjectReturned != null)
            {
                ObjectReturned(this, new PoolEventArgs(this, gameObject));
            }
        }

        private void ThrowIfNotSetup()
        {
            if (!_setup)
            {
                throw new Exception(string.Format("Setup this pool first. This is pool of \"{0}\" objects.", _prefab.name));
            }
        }
    }
}
