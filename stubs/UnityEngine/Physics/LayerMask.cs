// Stand-in for the Unity engine: LayerMask and the project's layer names (Unity's built-in ones and the game's).
using System;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        /// <summary>Layer names by number: Unity's built-in ones, then the game's (LayerName), from 8 in its order.</summary>
        public static readonly string[] Names = new string[32];
        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
            Array.Copy(builtIn, Names, builtIn.Length);
            string[] game = { "unit", "ground", "sprite", "RTHero", "SkillPresentation", "MainSkill", "UnlockAreas", "Broken", "Light", "Movie" };
            Array.Copy(game, 0, Names, 8, game.Length);
        }

        public int value { get; set; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Names[layer] ?? "" : ""; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }
}
