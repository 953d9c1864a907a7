/*
 * Decides win or lose when asked. CheckLevelResult reports Lose unless the current win condition
 * is satisfied, and passes the condition and result to every level-ended listener. SetWinCondition
 * must run before the first check made while started, and Stop silences checks until Start.
 */
using System;

namespace LorviRa.Game.Gameplay
{
    public class LevelWinningController
    {
        public enum EndResult
        {
            Win,
            Lose
        }

        private readonly LevelStateController stateController;
        private WinCondition winCondition = null;
        private bool isStopped = false;

        private System.Action<WinCondition, EndResult> onLevelEnded =
            (WinCondition a, EndResult b) => { };


        public LevelWinningController(LevelStateController stateController)
        {
            this.stateController = stateController;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Start()
        {
            isStopped = false;
        }

        public void CheckLevelResult()
        {
            if (isStopped)
            {
                return;
            }

            EndResult result = EndResult.Lose;

            if (winCondition.IsSatisfied())
            {
                result = EndResult.Win;
            }

            onLevelEnded(winCondition, result);
        }

        public void AddLevelEndedListener(Action<WinCondition, EndResult> callback)
        {
            onLevelEnded += callback;
        }

        public WinCondition WinCondition()
        {
            return winCondition;
        }

        public void SetWinCondition(WinCondition winCondition)
        {
            // Links the new condition to this controller and the level state before storing it.
            winCondition.SetControllers(this, stateController);
            this.winCondition = winCondition;
        }
    }
}
