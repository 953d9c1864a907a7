/*
 * Ordered list of hint steps, run one at a time for a LevelDynamicHintController. Steps are added
 * with AddStep before Execute, which stores the controller and game state used by the steps and
 * the finish report. Steps drive the sequence themselves, calling Next when done or Restart when
 * the player goes off track. Once the index passes the last step, the controller is told the
 * sequence finished. Destroy destroys each step, which unregisters it from events.
 */
using System;
using System.Collections.Generic;
using LorviRa.Foundation.Base;
using LorviRa.Game.Gameplay.HintSystem;

namespace LorviRa.Presentation.HintSystem
{
    public class HintSequence : Destroyable
    {
        private List<HintStep> steps;

        private int currentStepIndex;

        private LevelDynamicHintController hintController;

        private State_InGame gameState;

        public HintSequence()
        {
            steps = new List<HintStep>();
            currentStepIndex = 0;
        }

        public void Execute(LevelDynamicHintController hintController, State_InGame gameState)
        {
            this.hintController = hintController;
            this.gameState = gameState;
            // Resumes at the first unsatisfied step. If every step is satisfied the sequence is
            // reported finished.
            currentStepIndex = steps.FindIndex((HintStep x) => !x.IsSatisfied());
            if (currentStepIndex < 0)
            {
                // Setting the index to Count sends the private Execute into the finished branch;
                // an empty list finishes at once.
                currentStepIndex = steps.Count;
            }
            Execute(currentStepIndex);
        }

        public void AddStep(HintStep step)
        {
            steps.Add(step);
        }

        public void Next()
        {
            currentStepIndex++;
            Execute(currentStepIndex);
        }

        private void Execute(int index)
        {
            if (index >= steps.Count)
            {
                hintController.HintSequenceFinished();
            }
            else
            {
                steps[index].Execute(gameState);
            }
        }

        public void Restart()
        {
            // Unlike the public Execute, Restart begins at step 0 even if that step is already
            // satisfied.
            currentStepIndex = 0;
            Execute(currentStepIndex);
        }

        public HintStep CurrentStep()
        {
            return steps[currentStepIndex];
        }

        public void Destroy()
        {
            steps.ForEach(delegate(HintStep x)
            {
                x.Destroy();
            });
        }
    }
}
