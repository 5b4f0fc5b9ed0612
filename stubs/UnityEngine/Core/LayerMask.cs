// Stand-in for Unity's LayerMask with the project's layer table (the game's tag-manager settings are not in src).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers, then the layers the game's code names.
        private static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Hero", "Enemy", "Ally", "NPC", "Weapon", "EnemyWeapon", "Projectile", "Pickable",
            "Breakable", "BreakablesOpened", "Environment", "EnvMenu", "DMMap", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }
}
