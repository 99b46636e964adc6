namespace Localizations
{
    /// <summary>
    /// The game's texts, in English.
    /// </summary>
    public class Localization
    {
        public string GameMenuLevel(string level) => "Level " + level;

        /// <summary>
        /// Comma-separated; the level complete popup shows one at random.
        /// </summary>
        public string LevelCompleteTitles => "Awesome!,Great!,Well done!,Amazing!,Perfect!";
    }
}
