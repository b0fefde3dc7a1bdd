using System;

namespace Evacuation
{
    //Struct for player profile saving
    public class Player
    {
        /// <summary>
        /// Copying this struct copies the array references, so the copies share the same Scores and
        /// LevelsUnlocked arrays.
        /// </summary>
        [Serializable]
        public struct SaveGameData
        {
            // Fields

            // Name of player
            public string name;

            // Profile flag, false for a new profile
            public bool highdifficulty;

            // Score on each level
            public int[] Scores;

            // All levels set, [0] is set to true
            public bool[] LevelsUnlocked;

            //Current total score
            public int totalScore;

            //Available money for shopping with
            public int availableFunds;

            //SoundFX volume level
            public float SFX_Volume;

            //Music volume level
            public float Music_Volume;
        }

        //Total number of initial Levels
        private const int NUM_LEVELS = 16;

        //Stores all of the players current data
        private SaveGameData playerData;

        //Creates a new profile with one level unlocked
        public SaveGameData CreateNewProfile(string inputName)
        {
            SaveGameData newPlayer = new SaveGameData();
            newPlayer.name = inputName;
            newPlayer.highdifficulty = false;
            // Both arrays get one slot per level, indices 0 to NUM_LEVELS - 1 (0 to 15).
            newPlayer.Scores = new int[NUM_LEVELS];
            newPlayer.LevelsUnlocked = new bool[NUM_LEVELS];
            for (int i = 0; i < NUM_LEVELS; i++)
            {
                newPlayer.Scores[i] = 0;
                newPlayer.LevelsUnlocked[i] = false;
            }
            newPlayer.totalScore = 0;
            newPlayer.availableFunds = 0;
            // Volumes start at full scale, 1.0.
            newPlayer.SFX_Volume = 1f;
            newPlayer.Music_Volume = 1f;
            // Set after the loop, which clears every entry, so a new profile starts with exactly
            // the first level playable.
            newPlayer.LevelsUnlocked[0] = true;
            return newPlayer;
        }
    }
}
