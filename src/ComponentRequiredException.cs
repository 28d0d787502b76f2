using System;

namespace Passage.Assets.Scripts
{
    /// <summary>
    /// Thrown when a game object lacks a component that a behaviour needs.
    /// </summary>
    public class ComponentRequiredException : Exception
    {
        public ComponentRequiredException(string message) : base(message)
        {
        }
    }
}
