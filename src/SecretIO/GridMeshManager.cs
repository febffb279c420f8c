using UnityEngine;

namespace SecretIO
{
    public class GridMeshManager : MonoBehaviour
    {
        public static GridMeshManager instance = null;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// The world position of a cell: columns run along x and rows along y.
        /// </summary>
        public Vector3 GetGridPosition(int row, int column)
        {
            return new Vector3(column * Values.instance.GridSize, row * Values.instance.GridSize, 0);
        }
    }
}
