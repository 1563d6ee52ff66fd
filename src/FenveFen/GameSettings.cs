using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// Music, sounds and vibration switches, kept in PlayerPrefs as 1 or 0; all are on until
    /// switched off.
    /// </summary>
    public static class GameSettings
    {
        private const string MusicKey = "GameSettings:Music";
        private const string SoundsKey = "GameSettings:Sounds";
        private const string VibroKey = "GameSettings:Vibro";

        public static bool IsMusicEnabled()
        {
            return PlayerPrefs.GetInt(MusicKey, 1) == 1;
        }

        public static bool IsSoundsEnabled()
        {
            return PlayerPrefs.GetInt(SoundsKey, 1) == 1;
        }

        public static bool IsVibroEnabled()
        {
            return PlayerPrefs.GetInt(VibroKey, 1) == 1;
        }

        /// <summary>
        /// Off stops the music at once; on starts the current music again.
        /// </summary>
        public static void EnableMusic(bool param)
        {
            PlayerPrefs.SetInt(MusicKey, param ? 1 : 0);
            AudioController.UpdateMusic();
        }

        /// <summary>
        /// Off also stops the sounds already playing.
        /// </summary>
        public static void EnableSounds(bool param)
        {
            PlayerPrefs.SetInt(SoundsKey, param ? 1 : 0);
            if (!param)
                AudioController.Release(true);
        }

        public static void EnableVibro(bool param)
        {
            PlayerPrefs.SetInt(VibroKey, param ? 1 : 0);
        }
    }
}
