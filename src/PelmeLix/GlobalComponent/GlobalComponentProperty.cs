/*
 * Holds the project-wide settings saved with the global component: a list of layers and a 32×32
 * collision matrix. GlobalComponentProperty is the root. Its Serialize and DeSerialize write each
 * child property as a nested JSON object under the child's field name. Each child then writes its
 * own fields through the SRPropertyBase helpers. Keys come from nameof, so renaming a field
 * changes its JSON key and data saved under the old name no longer loads into it.
 */
using System.Collections.Generic;
using LitJson;

namespace PelmeLix.GlobalComponent
{
    /// <summary>
    /// 层级
    /// </summary>
    public class Layer : SRPropertyBase
    {
        /// <summary>
        /// 层级序号
        /// </summary>
        public int Index;

        /// <summary>
        /// 层级名
        /// </summary>
        public string Name;

        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(Index), Index);
            WriteValue(json, nameof(Name), Name);
        }

        public override void DeSerialize(JsonData json)
        {
            Index = ReadInteger(json, nameof(Index));
            Name = ReadString(json, nameof(Name));
        }
    }

    /// <summary>
    /// 层级表属性
    /// </summary>
    public class LayerProperty : SRPropertyBase
    {
        /// <summary>
        /// DeSerialize replaces this list with a new one, so a reference to the old list held
        /// elsewhere stops seeing changes after a load.
        /// </summary>
        public List<Layer> Layers = new List<Layer>();

        public override void Serialize(JsonData json)
        {
            WriteClassArray(json, nameof(Layers), Layers);
        }

        public override void DeSerialize(JsonData json)
        {
            Layers = ReadClassArray<Layer>(json, nameof(Layers));
        }
    }

    /// <summary>
    /// 碰撞矩阵属性
    /// </summary>
    public class CollisionMatrixProperty : SRPropertyBase
    {
        /// <summary>
        /// Side length of the square matrix; the loops, the 1024-character length check and the
        /// flat index all depend on it.
        /// </summary>
        private const int MatrixLength = 32;

        public bool[,] CollisionMatrix = new bool[MatrixLength, MatrixLength];

        /// <summary>
        /// Every pair starts as colliding, and this default stays until a string of the right
        /// length is loaded.
        /// </summary>
        public CollisionMatrixProperty()
        {
            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    CollisionMatrix[i, j] = true;
                }
            }
        }

        public override void Serialize(JsonData json)
        {
            // Flattens the matrix row by row into a string of '0' and '1', one character per pair;
            // entry [1,2] lands at index 1*32+2 = 34, giving 1024 characters in all.
            string matrix = "";
            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    matrix += CollisionMatrix[i, j] ? 1 : 0;
                }
            }
            WriteValue(json, nameof(CollisionMatrix), matrix);
        }

        public override void DeSerialize(JsonData json)
        {
            string matrix = ReadString(json, nameof(CollisionMatrix));
            // A string of any length other than 32*32 = 1024 is ignored, and the current matrix is
            // kept whole rather than partly filled.
            if (matrix.Length != MatrixLength * MatrixLength)
            {
                return;
            }
            for (int i = 0; i < MatrixLength; i++)
            {
                for (int j = 0; j < MatrixLength; j++)
                {
                    CollisionMatrix[i, j] = matrix[i * MatrixLength + j] == '1';
                }
            }
        }
    }

    /// <summary>
    /// GlobalComponent数据属性
    /// </summary>
    public class GlobalComponentProperty : SRComponentProperty<IGlobalComponent>
    {
        public LayerProperty LayerProperty = new LayerProperty();

        public CollisionMatrixProperty CollisionMatrixProperty = new CollisionMatrixProperty();

        public override void Serialize(JsonData json)
        {
            WriteClassToJson(json, nameof(LayerProperty), LayerProperty);
            WriteClassToJson(json, nameof(CollisionMatrixProperty), CollisionMatrixProperty);
        }

        public override void DeSerialize(JsonData json)
        {
            // A missing child comes back null and is replaced with a fresh default, so neither
            // field is null after loading.
            LayerProperty = ReadClassFrJson<LayerProperty>(json, nameof(LayerProperty)) ?? new LayerProperty();
            CollisionMatrixProperty = ReadClassFrJson<CollisionMatrixProperty>(json, nameof(CollisionMatrixProperty)) ?? new CollisionMatrixProperty();
        }
    }
}
