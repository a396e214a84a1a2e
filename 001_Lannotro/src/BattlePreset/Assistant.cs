/*
 * Every entry point here only logs an error saying the class is meant for the editor and returns
 * null. The Command enum names the operations a caller can pass. Callers must therefore handle a
 * null result.
 */
using UnityEngine;

namespace BattlePreset
{
    public static class Assistant
    {
        /// <summary>
        /// Names the operations passed to Respond and RespondV.
        /// </summary>
        public enum Command
        {
            SceneToggle,
            LoadTemplate,
            DestroySubject,
            LoadSubject,
            ReadySubject,
            PresetEnd,
            TailCoord,
            ModelRotate,
            ToggleSubject,
            AttachSubject,
            DeatchSubject,
            LoadUnlocks,
            UpdateLevel
        }

        /// <summary>
        /// Takes the command as free text instead of a Command value. It still yields null.
        /// </summary>
        public static object[] Request(string command, params object[] args)
        {
            Debugger.LogError("BATTLEPRESET.ASSISTANT IS DESIGNED FOR EDITOR ONLY.");
            return null;
        }

        public static object[] Respond(Command command, params object[] args)
        {
            Debugger.LogError("BATTLEPRESET.ASSISTANT IS DESIGNED FOR EDITOR ONLY.");
            return null;
        }

        /// <summary>
        /// Takes a typed array in place of params objects.
        /// </summary>
        public static object[] RespondV<T>(Command command, T[] args)
        {
            Debugger.LogError("BATTLEPRESET.ASSISTANT IS DESIGNED FOR EDITOR ONLY.");
            return null;
        }
    }
}
