// Host: the game-play commands, mapped onto the input stand-in, and the status line read from the game's
// own components.
using UnityEngine;

namespace Host
{
    public static class Controls
    {
        public static bool Apply(string verb, string arg)
        {
            return false;
        }

        public static string Status()
        {
            return "scene=" + Engine.ActiveScene;
        }
    }
}
