/*
 * Declares global layer settings: a named layer list with name-to-index conversion, and a
 * two-dimensional collision matrix.
 */
using System.Collections.Generic;
using PelmeLix;

namespace PelmeLix.GlobalComponent
{
    public interface IGlobalComponent : ISRServiceResComponent
    {
        List<Layer> Layers { get; set; }
        string LayerToName(int layer);
        int NameToLayer(string layerName);

        bool[,] CollisionMatrix { get; set; }
    }

}
