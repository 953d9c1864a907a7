/*
 * Drives orders from a looping list of steps. Each time the timer runs out, one step is taken from
 * the working queue, its recipe becomes a customer, and the timer restarts with that step's delay.
 * When the level is full or stopped the timer is left stopped, and OrderRemoved restarts order
 * creation as soon as a customer leaves.
 */
using System.Collections.Generic;

namespace LorviRa.Game.Gameplay
{
    public struct OrderingSequenceStep
    {
        public RecipeConfig recipe;
        public float nextOrderDelay;

        public OrderingSequenceStep(RecipeConfig recipe, float nextOrderDelay)
        {
            this.recipe = recipe;
            this.nextOrderDelay = nextOrderDelay;
        }
    }

    public class SequenceBasedLevelOrderingFlowController : LevelOrderingFlowController
    {
        /// <summary>
        /// The full step list. currentSequence is refilled as a copy of it whenever it runs dry, so
        /// steps added later take part only from the next refill.
        /// </summary>
        private Queue<OrderingSequenceStep> totalSteps = new Queue<OrderingSequenceStep>();
        private Queue<OrderingSequenceStep> currentSequence = new Queue<OrderingSequenceStep>();
        private GameTimer timer;

        public SequenceBasedLevelOrderingFlowController(LevelCustomerController controller) : base(controller)
        {
            timer = new GameTimer(State_InGame.secondaryTimeChannel);
            timer.SetCallback(TryCreateAnOrder);
        }

        public void AddOrderStep(OrderingSequenceStep step)
        {
            totalSteps.Enqueue(step);
        }

        public override void Clear()
        {
            timer.Stop();
        }

        public override void OrderRemoved(Customer obj)
        {
            if (timer.IsStopped())
            {
                TryCreateAnOrder();
            }
        }

        public override void Start()
        {
            TryResetCurrentSequence();
            // A zero delay makes the first order arrive on the timer's first tick.
            timer.Start(0);
        }

        public override void Stop()
        {
            timer.Stop();
        }

        private void TryCreateAnOrder()
        {
            // The timer stopped itself before calling back, so returning here leaves it stopped
            // until OrderRemoved or BringNextOrder.
            if (controller.CanNotAddAnyOrder())
            {
                return;
            }

            // Needs at least one added step; dequeuing an empty queue throws
            // InvalidOperationException.
            OrderingSequenceStep step = currentSequence.Dequeue();
            controller.AddCustomerFor(step.recipe);
            TryResetCurrentSequence();
            timer.Start(step.nextOrderDelay);
        }

        private void TryResetCurrentSequence()
        {
            if (currentSequence.Count == 0)
                currentSequence = new Queue<OrderingSequenceStep>(totalSteps);
        }

        public void BringNextOrder()
        {
            // Replaces any pending delay, so the next order comes on the next tick.
            timer.Start(0);
        }
    }
}
