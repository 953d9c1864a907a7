/*
 * Base for hint steps, holding the owning sequence and the game state. Subclasses show their hint
 * in Execute, call Start to begin listening for events and call Stop before advancing or
 * restarting the sequence. Destroy also calls Stop, so a step torn down mid-wait stops receiving
 * events.
 */
using LorviRa.Foundation.Base;

namespace LorviRa.Presentation.HintSystem
{
    public abstract class HintStep : EventListener, Destroyable
    {
        protected HintSequence sequence;

        protected State_InGame gameState;

        public abstract void Execute(State_InGame gameState);

        public abstract bool IsSatisfied();

        public abstract void OnEvent(GameEvent evt, object sender);

        protected HintStep(HintSequence sequence, State_InGame gameState)
        {
            this.sequence = sequence;
            this.gameState = gameState;
        }

        protected void Start()
        {
            ServiceLocator.Find<EventManager>().Register(this);
        }

        protected void Stop()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public void Destroy()
        {
            Stop();
        }
    }
}
