// Stand-in for the attributes of FullSerializer (namespace FullSerializer) that the game's models
// carry. They only mark members; no FullSerializer serializer is rebuilt here.
using System;

namespace FullSerializer
{
    /// <summary>Names the member in serialized data: [fsProperty("coins")].</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class fsPropertyAttribute : Attribute
    {
        public fsPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name;
    }

    /// <summary>Leaves the member out of serialized data.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class fsIgnoreAttribute : Attribute
    {
    }
}
