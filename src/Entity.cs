using System;

namespace Four_Corners
{
    /// <summary>
    /// Base for everything placed on the map; kind defaults to Object until a subclass sets it.
    /// </summary>
    public class Entity
    {
        // an integer representing a certain entity kind
        public enum Kind { Unit, Location, Object, Essence };

        // an instance of some entity kind
        public Kind kind = Kind.Object;
    }
}
