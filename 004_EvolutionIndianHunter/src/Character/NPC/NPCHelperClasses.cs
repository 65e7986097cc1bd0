using UnityEngine;

//-------------------------------------------
// Helper classes
// feel free to move in separate files
//-------------------------------------------
namespace Evolution.IndianHunter.Character.NPC
{

    /// <summary>
    /// Converts implicitly to and from T, so a Property can be used where a plain value is
    /// expected.
    /// </summary>
    public class Property<T> // Trick to provide implicit conversions to support binding based on custom tags
        {
        public static implicit operator T(Property<T> value)
        {
            return value.Value;
        }

        public static implicit operator Property<T>(T value)
        {
            return new Property<T>
                       {
                           Value = value
                       };
        }

        private T _value;

        public T Value
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }
        }
    /// <summary>
    /// Prefetches the memoryspace for vertices and indices, every need has to be decreased in size to fit into this memory
    /// </summary>
    internal static class VertexAndIndexAllocator
        {
        /// <summary>
        /// Shared buffers sized for twelve quads: 48 vertices and 72 indices. The Alloc methods
        /// hand out the same arrays, never copies, so all users share them.
        /// </summary>
        static Vector3[] _theVertices = new Vector3[48];
        static int[] _theIndices = new int[72];
        static Vector2[] _theTextureCoordinates = new Vector2[48];
        static Vector3[] _theNormals = new Vector3[48];

        public static Vector3[] Vertices { get { return _theVertices; } set { _theVertices = value; } }
        public static int[] Indices { get { return _theIndices; } set { _theIndices = value; } }
        public static Vector2[] TextureCoordinates { get { return _theTextureCoordinates; } set { _theTextureCoordinates = value; } }
        public static Vector3[] Normals { get { return _theNormals; } set { _theNormals = value; } }
        public static Vector3[] AllocVertices()
            {
            return _theVertices;
            }


        public static int[] AllocIndizes()
            {
            return _theIndices;
            }

        public static Vector2[] AllocTextureCoordinates()
        {
        return _theTextureCoordinates;
        }



        }
}
