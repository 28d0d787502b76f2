namespace Passage.Assets.Scripts
{
    /// <summary>
    /// Null checks that also treat a destroyed Unity object as null.
    /// </summary>
    public static class ObjectSafety
    {
        public static bool IsNull(object obj)
        {
            var unityObject = obj as UnityEngine.Object;
            return ReferenceEquals(unityObject, null) ? obj == null : unityObject == null;
        }

        public static bool IsObject(object obj)
        {
            return !IsNull(obj);
        }
    }
}
