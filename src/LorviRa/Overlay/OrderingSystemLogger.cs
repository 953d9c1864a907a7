/*
 * Console logger for the chunk-based ordering system, switched on through an inspector flag. After
 * Init registers it, each StageStartedEvent hooks two callbacks onto the current chunk-based
 * ordering controller: one fires when possible transitions are determined and prints a snapshot of
 * the controller followed by each candidate transition, the other prints the transition finally
 * chosen. Every value is read from the controller at the moment of logging.
 */
using LorviRa.Game.Gameplay;
using LorviRa.Game.Gameplay.Ordering;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LorviRa.Data;

namespace LorviRa.Overlay
{
    public class OrderingSystemLogger : MonoBehaviour, EventListener
    {
        public bool enable = false;

        public void Init()
        {
            if (!enable) return;
            ServiceLocator.Find<EventManager>().Register(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            if (evt.IsTypeOf<StageStartedEvent>())
            {
                StartTracking();
            }
        }

        void StartTracking()
        {
            // Stages run by other controller types are skipped, since OrderingController then
            // yields null.
            if (OrderingController() == null) return;
            OrderingController().onNextTransitionChosen.Add(LogChosenTransitionInfo);
            OrderingController().onPossibleTransitionDetermined.Add(LogPossibleTransitions);
        }

        void LogPossibleTransitions(IEnumerable<OrderingChunkTransition> transitions)
        {
            LogSnapShot();
            LogOutTransitions(transitions);
        }

        public void LogChosenTransitionInfo(ChunkBasedLevelOrderingFlowController.ChosenTransitionInfo nextTransition)
        {
            // Chance and the destination's remaining order count are queried from the controller
            // when logged, not taken from the info object.
            Debug.LogFormat("Next transition is from {0} to {1} with delay {2} and chance {3} where destination orders count is {4}",
                nextTransition.transition.originId,
                nextTransition.transition.destinationId, 
                nextTransition.delay,
                OrderingController().ChanceOf(nextTransition.transition),
                OrderingController().Chunk(nextTransition.transition.destinationId).RemainingOrdersCount()
            );
        }

        void LogSnapShot()
        {
            Debug.Log("------------------- Snap Shot -----------------");
            // Argument order differs from print order: {3}, the current flow value, is printed
            // first.
            Debug.LogFormat("FlowValue= {3} | Difficulty= {0} | TransitionRepeats= {1} | orderRepeats = {2}",
                OrderingController().LevelDifficulty,
                OrderingController().SameChunkTransitionRepeats,
                OrderingController().CurrentOrderChunk().SameOrderRepeats,
                OrderingController().CurrentFlowValue()
            );
            foreach (var chunk in OrderingController().Chunks())
            {
                Debug.LogFormat("Chunk {0}: Remainig Orders= {1}",chunk.id,chunk.RemainingOrdersCount());
            }
            Debug.Log("----------------------------- -----------------");

        }

        void LogOutTransitions(IEnumerable<OrderingChunkTransition> outTransitions)
        {
            Debug.Log("------------------- Out Transitions -----------------");
            foreach (var tr in outTransitions)
                LogDetailsOf(tr);
            // The sequence is walked three times here: logged, counted, then checked for chances.
            if(outTransitions.Count() == 0)
                Debug.LogError("No Transition");
            // TrueForAll is true for an empty list, so an empty input logs both errors.
            if (outTransitions.ToList().TrueForAll(tr => OrderingController().ChanceOf(tr) == 0.0f))
                Debug.LogError("The chance of all transitions are zero");
            Debug.Log("------------------- ---------------- -----------------");
        }

        void LogDetailsOf(OrderingChunkTransition tr)
        {
            Debug.LogFormat("Transtion {0} to {1} | Total Chance = {2} | Weight = {3} | CF = {4} | Complexity = {5} | valueFactor = {6}",
                    tr.originId,
                    tr.destinationId,
                    OrderingController().ChanceOf(tr),
                    OrderingController().Chunk(tr.destinationId).RemainingOrdersCount()/ (float)OrderingController().Chunks().Sum(c=>c.RemainingOrdersCount()),
                    OrderingController().ComplexityFactor(tr),
                    tr.complexity,
                    OrderingController().ValueShiftOf(OrderingController().Chunk(tr.destinationId))
                    );
        }


        State_InGame GameState()
        {
            return Base.gameManager.CurrentState.As<State_InGame>();
        }

        ChunkBasedLevelOrderingFlowController OrderingController()
        {
            // The as cast gives null when the ordering controller is not chunk-based.
            return Base.gameManager.CurrentState.As<State_InGame>().orderingFlowController as ChunkBasedLevelOrderingFlowController;
        }
    }
}
