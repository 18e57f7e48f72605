// Stand-in for Unity's LayerMask: an int bit mask, and the project's layer names as a fixed table
// (Unity's built-in layers, then the layers the game's code names: one per player, the dead player,
// the Blastopus and the AI nodes).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] LayerNames = MakeLayerNames();

        private int _Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask._Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._Mask = intVal;
            return mask;
        }

        /// <summary>The empty string for a layer without a name.</summary>
        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < LayerNames.Length ? LayerNames[layer] ?? "" : "";
        }

        /// <summary>-1 for a name that no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(LayerNames, layerName);
        }

        private static string[] MakeLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            for (int player = 1; player <= 5; player++)
            {
                names[7 + player] = "Player" + player;
            }
            names[13] = "DeadPlayer";
            names[14] = "Blastopus";
            // Not 15: PathFinder's line-of-sight rays test layer 15, and a node there would block the rays to itself.
            names[16] = "AINodeLayer";
            return names;
        }
    }
}
