using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Base of every game: die ends the game once with its end state and closes it.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        public const int END_STATE_BAD = 0, END_STATE_GOOD = 1;

        /// <summary>
        /// True once die has been called.
        /// </summary>
        protected bool gameIsDead { get; private set; }

        /// <summary>
        /// Ends the game: logs "die(endState)" and quits, as the program around a game closes it when
        /// it dies; later calls do nothing.
        /// </summary>
        public void die(int endState)
        {
            if (gameIsDead)
            {
                return;
            }
            gameIsDead = true;
            Debug.Log("die(" + endState + ")");
            Application.Quit();
        }
    }
}
