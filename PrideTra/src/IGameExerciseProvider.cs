namespace PrideTra
{
    public interface IGameExerciseProvider
    {
        bool IsDataLoaded { get; }

        /// <summary>
        /// Starts loading the game's data; IsDataLoaded turns true once it is done.
        /// </summary>
        void LoadData();

        bool HasContentForTheme(int theme);
    }
}
