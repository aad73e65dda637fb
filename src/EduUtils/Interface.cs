using UnityEngine;

namespace EduUtils.Interface
{
    public enum DEADTYPE { NORMAL, WIN }
    public enum LevelResult { LOSE, WIN }

    /// <summary>The base of each game's main script: die(...) ends the game with a win or a loss.</summary>
    public class MainGameScript : MonoBehaviour
    {
        public enum DieMessage { GAME_FAILED, GAME_COMPLETED }

        [HideInInspector] public bool gameIsDead;

        /// <summary>How the game ended, once gameIsDead.</summary>
        public LevelResult result { get; private set; }

        /// <summary>1 wins, anything else loses; only the first call counts.</summary>
        public void die(int result)
        {
            if (gameIsDead) return;
            gameIsDead = true;
            this.result = result == 1 ? LevelResult.WIN : LevelResult.LOSE;
            Debug.Log("die: " + this.result);
        }

        public void die(DEADTYPE type) => die(type == DEADTYPE.WIN ? 1 : 0);
        public void die(LevelResult result) => die(result == LevelResult.WIN ? 1 : 0);
        public void die(DieMessage message) => die(message == DieMessage.GAME_COMPLETED ? 1 : 0);
    }
}
