// Stand-in for the Unity player executable: boots the engine stand-in with the game's scripts
// (a boot scene at build index 0, then the [RuntimeInitializeOnLoadMethod] methods) and runs
// frames until Application.Quit or until it is stopped.
using UnityEngine;

namespace ElviTra
{
    static class Program
    {
        static void Main()
        {
            Player.Boot("Boot", typeof(PrideTra.ElviTraMaster).Assembly);
            Player.RunUntil(() => false, int.MaxValue, (int)(Player.FrameTime * 1000));
        }
    }
}
