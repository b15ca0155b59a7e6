using System.Collections.Generic;

namespace PrideTra.Games.Platformer
{
    /// <summary>
    /// What LevelGenerator built: the stairs of each generated floor, and the floors themselves
    /// with the end floor last.
    /// </summary>
    public class LevelData
    {
        public Stairs[] stairsArray;
        public List<BaseFloor> floors;
    }
}
