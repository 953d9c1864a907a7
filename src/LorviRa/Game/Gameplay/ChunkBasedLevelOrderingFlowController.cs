/*
 * Schedules customer orders for a level on a game timer. It first serves a queue of fixed orders,
 * each with its own delay. Once that queue empties, it walks a graph of ordering chunks: it takes
 * a recipe from the current chunk, then picks a transition whose delay schedules the next order. A
 * flow value, moved by how much lifetime removed orders had left, is tracked alongside. The setup
 * calls must precede Start, since the timer callback reads what they set.
 */
using System;
using System.Collections.Generic;
using LorviRa.Game.Gameplay.Ordering;
using UnityEngine;
using System.Linq;
using LorviRa.Utiltiy.Base;

namespace LorviRa.Game.Gameplay {
    public class ChunkBasedLevelOrderingFlowController : LevelOrderingFlowController {
        private const float MIN_DURATION_OF_NEXT_CUSTOMER = 4.0f;

        [Serializable]
        public struct FixedOrderInfo {
            public RecipeConfig recipe;
            public float orderingDelay;

            public FixedOrderInfo(RecipeConfig recipe, float orderingDelay) {
                this.recipe = recipe;
                this.orderingDelay = orderingDelay;
            }
        }

        [Serializable]
        public struct FlowValueShiftSegment {
            /// <summary>
            /// Threshold on the percentage of order lifetime left at removal; shitAmount is the
            /// flow shift at exactly that threshold.
            /// </summary>
            public int orderPercent;
            public int shitAmount;

            public FlowValueShiftSegment(int orderPercent, int shitAmount) {
                this.orderPercent = orderPercent;
                this.shitAmount = shitAmount;
            }
        }

        public struct ChosenTransitionInfo {
            public readonly OrderingChunkTransition transition;
            public readonly float delay;

            public ChosenTransitionInfo(OrderingChunkTransition transition, float delay) {
                this.transition = transition;
                this.delay = delay;
            }
        }

        /// <summary>
        /// Fired with each chosen transition and its delay, before the current chunk moves to its
        /// destination.
        /// </summary>
        public CallbackHandler<ChosenTransitionInfo> onNextTransitionChosen = new CallbackHandler<ChosenTransitionInfo>();

        /// <summary>
        /// Receives the candidate set the choice was drawn from; it is a deferred LINQ query, so
        /// enumerating it runs the filters again.
        /// </summary>
        public CallbackHandler<IEnumerable<OrderingChunkTransition>> onPossibleTransitionDetermined =
            new CallbackHandler<IEnumerable<OrderingChunkTransition>>();

        // Maps

        private Dictionary<int, OrderingChunk> chunksMap = new Dictionary<int, OrderingChunk>();

        // Chunks flow controlling

        private OrderingChunkTransitionTable transitionTable;
        /// <summary>
        /// Its callback is TryCreateAnOrder, and each created order restarts it with the delay for
        /// the next one.
        /// </summary>
        private new GameTimer timer;

        /// <summary>
        /// Chunk the next recipe comes from; during the fixed phase it is only set when the last
        /// fixed order is taken.
        /// </summary>
        private int currentChosenChunkId;

        private float currentOrderDelay;

        /// <summary>
        /// Set when the timer fired but no customer could be added; the timer then stays idle until
        /// OrderRemoved restarts it.
        /// </summary>
        private bool isInFullState;

        private Queue<FixedOrderInfo> fixedOrders = new Queue<FixedOrderInfo>();

        // Flow and scoring

        private int maxFlowValue;
        private int minFlowValue;
        private float averageFlowValue;

        private float currentFlowValue;

        private List<FlowValueShiftSegment> orderedFlowShiftSegments = new List<FlowValueShiftSegment>();

        // Configurations

        public float OrderingDelayAfterSlotsBecomeNotFull { get; set; }

        public int MaxChunkSelfTransitionRepeats { get; set; }

        /// <summary>
        /// Counts consecutive transitions whose destination equals the chunk they left; resets to 0
        /// on any move to another chunk.
        /// </summary>
        public int SameChunkTransitionRepeats { get; private set; }

        public int MaxOrderRepeats { get; set; }

        public float LevelDifficulty { get; set; }

        public float TransitionTimeModifier { get; set; }

        public float TransitionComplexityTuner { get; set; }

        public float OrderPoolResetDelayModifier { get; set; }

        private float initialOrderingDelayShiftAfterDelivery;

        private float currentOrderingDelayShiftAfterDelivery;

        public ChunkBasedLevelOrderingFlowController(LevelCustomerController controller) : base(controller) {
            chunksMap = new Dictionary<int, OrderingChunk>();
            timer = new GameTimer(State_InGame.secondaryTimeChannel);
            timer.SetCallback(TryCreateAnOrder);
        }

        public void SetChunksAndTransitions(HashSet<OrderingChunk> chunks, OrderingChunkTransitionTable transitionTable) {
            this.transitionTable = transitionTable;

            // Adds to any chunks already mapped; Dictionary.Add throws on a repeated id, so chunk
            // ids must be unique.
            chunks.ForEach(c => chunksMap.Add(c.id, c));
        }

        public void SetInitialFixedOrders(List<FixedOrderInfo> fixedOrders) {
            this.fixedOrders = new Queue<FixedOrderInfo>(fixedOrders);
        }

        public void SetInitialOrderingDelayShiftAfterDelivery(float shift) {
            this.initialOrderingDelayShiftAfterDelivery = shift;
            this.currentOrderingDelayShiftAfterDelivery = shift;
        }

        public void SetFlowValues(int minFlow, int startFlow, int maxFlow) {
            this.minFlowValue = minFlow;
            this.maxFlowValue = maxFlow;
            this.currentFlowValue = startFlow;

            // Midpoint of the range: min 0 and max 5 give 2.5, which the float divisor keeps
            // exact.
            averageFlowValue = (maxFlow + minFlow) / 2F;
        }

        public void SetFlowShiftSegments(List<FlowValueShiftSegment> segments) {
            orderedFlowShiftSegments.AddRange(segments);
            // Segments accumulate across calls and stay sorted by orderPercent, highest first,
            // which the scan in UpdateFlowValue relies on.
            orderedFlowShiftSegments = orderedFlowShiftSegments.OrderByDescending(s => s.orderPercent).ToList();
        }

        public override void Start() {
            if (IsInFixedOrdersState()) {
                // While fixed orders remain, the first one fires after its own delay; otherwise
                // the timer restarts with the time it had left.
                timer.Start(fixedOrders.Peek().orderingDelay);
            } else {
                timer.Start(timer.RemainingTime());
            }
        }

        public override void Stop() {
            timer.Stop();
        }

        public override void Clear() {
            onNextTransitionChosen.Dispose();
            onPossibleTransitionDetermined.Dispose();
        }

        private void TryCreateAnOrder() {
            if (controller.CanNotAddAnyOrder()) {
                // The timer is not restarted here; the next order waits for OrderRemoved, which
                // checks this flag.
                isInFullState = true;
                return;
            }

            if (IsInFixedOrdersState()) {
                OrderFromFixedOrders();
            } else {
                OrderFromChunks();
            }
        }

        private void OrderFromFixedOrders() {
            var nextFixedOrder = fixedOrders.Dequeue();
            controller.AddCustomerFor(nextFixedOrder.recipe);
            // When the queue empties, chunk mode begins. The current chunk becomes the first chunk
            // holding the last fixed recipe, so the transition step charges that order to it and
            // picks where chunk ordering continues.
            if (fixedOrders.Count == 0) {
                // End of fixed order proccess
                // Mock chunk id
                currentChosenChunkId = FindChunkIdWithRecipe(nextFixedOrder.recipe);

                UpdateNextOrderDataTransition(nextFixedOrder.recipe);

                // Use defined order ending to tackle with next order
                timer.Start(currentOrderDelay);
            } else {
                // Tackle with next fixed order
                timer.Start(fixedOrders.Peek().orderingDelay);
            }
        }

        private void OrderFromChunks() {
            // The recipe comes from the chunk reached by the previous transition; the next
            // transition and its delay are chosen right after, before this customer is added.
            RecipeConfig chosenRecipe = CurrentOrderChunk().ChooseARecipe();

            UpdateNextOrderDataTransition(chosenRecipe);

            controller.AddCustomerFor(chosenRecipe);
            timer.Start(currentOrderDelay);
        }

        /// <summary>
        /// Order matters. The order is charged to the current chunk before depletion is checked. A
        /// full reset happens before candidates are filtered, so not every destination is found
        /// depleted. Repeat counting compares against the old chunk id before it is overwritten.
        /// </summary>
        private void UpdateNextOrderDataTransition(RecipeConfig chosenRecipe) {
            DecrementOrdersOf(currentChosenChunkId);

            UpdateFoodRepeatsBasedOn(chosenRecipe);

            CheckChunksDepletion();

            var nextTransitionInfo = DetermineNextTransitionInfo();

            onNextTransitionChosen.Invoke(nextTransitionInfo);

            UpdateChunkRepeatsBasedOn(nextTransitionInfo);

            currentChosenChunkId = nextTransitionInfo.transition.destinationId;
            currentOrderDelay = nextTransitionInfo.delay;
        }

        private void CheckChunksDepletion() {
            if (AllChunksAreDepleted()) {
                ResetAllChunks();
                UpdateOrderDelayShiftAfterDelivary();
            }
        }

        private void DecrementOrdersOf(int chunkId) {
            Chunk(chunkId).DecrementRemainingOrders();
        }

        private void UpdateOrderDelayShiftAfterDelivary() {
            // Adds the modifier but is capped at half the initial shift: initial 4, modifier 1 and
            // current 4 give min(5, 2) = 2.
            currentOrderingDelayShiftAfterDelivery = Mathf.Min(
                currentOrderingDelayShiftAfterDelivery + OrderPoolResetDelayModifier,
                initialOrderingDelayShiftAfterDelivery / 2
            );
        }

        private void UpdateChunkRepeatsBasedOn(ChosenTransitionInfo nextTransitionInfo) {
            if (currentChosenChunkId == nextTransitionInfo.transition.destinationId) {
                SameChunkTransitionRepeats++;
            } else {
                SameChunkTransitionRepeats = 0;
            }
        }

        private void UpdateFoodRepeatsBasedOn(RecipeConfig chosenRecipe) {
            CurrentOrderChunk().UpdateFoodRepeatsBasedOn(chosenRecipe, MaxOrderRepeats);
        }

        private ChosenTransitionInfo DetermineNextTransitionInfo() {
            IEnumerable<OrderingChunkTransition> potentialTransitions = PotentialTransitionsFor(CurrentOrderChunk());

            IEnumerable<OrderingChunkTransition> chosenPotentialTransitions =
                potentialTransitions.Where(tr => tr.complexity <= LevelDifficulty);

            OrderingChunkTransition selectedTransition;

            if (chosenPotentialTransitions.Count() > 0) {
                onPossibleTransitionDetermined.Invoke(chosenPotentialTransitions);
                // Weighted by how much of each destination chunk's order pool is left, see
                // ChanceOf.
                selectedTransition = MathExtra.WeightedRandomElement(chosenPotentialTransitions.ToList(),
                    tr => ChanceOf(tr)
                );

                return new ChosenTransitionInfo(selectedTransition, selectedTransition.duration);
            } else {
                onPossibleTransitionDetermined.Invoke(potentialTransitions);
                // When every candidate is too complex, one is picked uniformly and its delay grows
                // with the gap: duration 5, complexity 3, difficulty 1 and tuner 2 give 5 + 2 * 2
                // = 9.
                selectedTransition = potentialTransitions.ToList().RandomElement();

                return new ChosenTransitionInfo(selectedTransition, selectedTransition.duration +
                                                                    Math.Abs(selectedTransition.complexity -
                                                                             LevelDifficulty) *
                                                                    TransitionComplexityTuner);
            }
        }

        /// <summary>
        /// Scales the duration by where the flow sits against the midpoint: duration 10, modifier
        /// 0.5 and flow 75 in 0..100 give 10 + 10 * 0.5 * 25 / 50 = 12.5. A flow below the midpoint
        /// shortens it.
        /// </summary>
        public float CalculateNextOrderDelayFor(OrderingChunkTransition tr) {
            return tr.duration + tr.duration * TransitionTimeModifier *
                   ((currentFlowValue - averageFlowValue) /
                    (maxFlowValue - averageFlowValue));
        }

        private IEnumerable<OrderingChunkTransition> PotentialTransitionsFor(OrderingChunk chunk) {
            var potentialTransitions = transitionTable
                .OutTransitionsFor(chunk)
                .Where(tr => !Chunk(tr.destinationId).IsDepleted());

            // Once the repeat limit is reached, transitions for which IsLoopTransition is true are
            // filtered out, but only when there is more than one candidate, so a single remaining
            // transition is still allowed.
            if (potentialTransitions.Count() > 1 && SameChunkTransitionRepeats >= MaxChunkSelfTransitionRepeats) {
                potentialTransitions = potentialTransitions.Where(tr => !tr.IsLoopTransition());
            }

            return potentialTransitions;
        }

        private void ResetAllChunks() {
            Debug.Log("Reseting Chunks");
            // Restores every chunk's order pool and lifts its recipe exclusions, so all chunks are
            // available again.
            chunksMap.Values.ForEach(c => c.ResetRemainingOrders());
            chunksMap.Values.ForEach(c => c.ClearExclusions());
        }

        private bool AllChunksAreDepleted() {
            foreach (OrderingChunk chunk in chunksMap.Values) {
                if (!chunk.IsDepleted()) {
                    return false;
                }
            }

            return true;
        }

        public float ChanceOf(OrderingChunkTransition tr) {
            // Remaining over total orders of the destination: 3 of 4 left gives 0.75.
            return (float) Chunk(tr.destinationId).RemainingOrdersCount() /
                   Chunk(tr.destinationId).TotalOrdersCount();
        }

        public float ValueShiftOf(OrderingChunk chunk) {
            // Closeness of a chunk's flow value to the current one, floored at 1: max 100, chunk
            // 70 and current 40 give 100 - 30 = 70.
            return Mathf.Max(1, maxFlowValue - Mathf.Abs(chunk.flowValue - currentFlowValue));
        }

        public float ComplexityFactor(OrderingChunkTransition tr) {
            return 1;
        }

        // Old methods by chance

        private float OldChanceOf(OrderingChunkTransition tr) {
            return (float) Chunk(tr.destinationId).RemainingOrdersCount() / tr.complexity *
                   tr.baseChance * OldComplexityFactor(tr);
        }

        private float OldComplexityFactor(OrderingChunkTransition tr) {
            float factor = Mathf.Pow(tr.complexity, LevelDifficulty);

            return factor;
        }

        // rest food's exclusion by chunks

        private void ClearChunksFoodExclusion() {
            chunksMap.Values.ForEach(c => c.ClearExclusions());
        }

        private void ExcludeOrderFromAllChunks(RecipeConfig recipe) {
            chunksMap.Values.ForEach(c => c.ExlcludeOrder(recipe));
        }

        public override void OrderRemoved(Customer customer) {
            if (IsInFixedOrdersState() == false) {
                UpdateFlowValue(customer.Order());
            }

            if (isInFullState) {
                isInFullState = false;
                // The timer was idle while full, so it is restarted. The next fixed order's delay
                // is used if any remain; otherwise 3 if no customers remain, else the configured
                // not-full delay.
                if (IsInFixedOrdersState()) {
                    timer.Start(fixedOrders.Peek().orderingDelay);
                } else {
                    timer.Start(controller.IsEmpty() ? 3f : OrderingDelayAfterSlotsBecomeNotFull);
                }
            } else {
                if (!IsInFixedOrdersState()) {
                    // Otherwise a removal shifts the pending countdown: remaining 5 with shift 3
                    // gives 8, while remaining 2 with shift -1 gives max(4, 1) = 4. An empty
                    // controller uses 3. In the fixed phase the pending timer is left as it is.
                    timer.Start(controller.IsEmpty() ? 3f :
                        Mathf.Max(MIN_DURATION_OF_NEXT_CUSTOMER, timer.RemainingTime() + initialOrderingDelayShiftAfterDelivery));
                }
            }
        }

        private void UpdateFlowValue(FoodOrder foodOrder) {
            // Share of the order's lifetime still left, as a percentage: 15 of 60 gives 25.
            float percent = (foodOrder.RemaingTime() / foodOrder.LifeTime()) * 100;
            float shiftAmount = 0;

            int orderSegmentIndex = 0;

            // Stops at the first segment, highest threshold first, whose threshold the percentage
            // reaches.
            while (orderSegmentIndex < orderedFlowShiftSegments.Count) {
                if (percent >= orderedFlowShiftSegments[orderSegmentIndex].orderPercent) {
                    break;
                }

                orderSegmentIndex++;
            }

            // At or above the top threshold the top shift applies, and below every threshold the
            // bottom one. An empty segment list fails on index 0, so at least one segment is
            // required.
            if (orderSegmentIndex == 0) {
                shiftAmount = orderedFlowShiftSegments[0].shitAmount;
            } else if (orderSegmentIndex == orderedFlowShiftSegments.Count) {
                shiftAmount = orderedFlowShiftSegments.Last().shitAmount;
            } else {
                // Linear interpolation between the bracketing segments. With (80, 10) and (20,
                // -10), 50 percent stops at index 1 and gives 30 / 60 * 20 + (-10) = 0.
                shiftAmount = (percent - orderedFlowShiftSegments[orderSegmentIndex].orderPercent) /
                              (orderedFlowShiftSegments[orderSegmentIndex - 1].orderPercent -
                               orderedFlowShiftSegments[orderSegmentIndex].orderPercent) *
                              (orderedFlowShiftSegments[orderSegmentIndex - 1].shitAmount -
                               orderedFlowShiftSegments[orderSegmentIndex].shitAmount);
                shiftAmount += orderedFlowShiftSegments[orderSegmentIndex].shitAmount;
            }

            Debug.LogFormat("Delivery Percent= {0} | Value Shift= {1}", percent, shiftAmount);
            ShitCurrentFlowValue(shiftAmount);
        }

        private void ShitCurrentFlowValue(float amount) {
            currentFlowValue = Mathf.Clamp(currentFlowValue + amount, minFlowValue, maxFlowValue);
        }

        public bool IsInFixedOrdersState() {
            // The fixed phase lasts exactly as long as the queue has entries.
            return fixedOrders.Count > 0;
        }

        public float CurrentFlowValue() {
            return currentFlowValue;
        }

        public ICollection<OrderingChunk> Chunks() {
            return chunksMap.Values;
        }

        private int FindChunkIdWithRecipe(RecipeConfig recipe) {
            return chunksMap.Values.Find(c => c.HasRecipe(recipe)).id;
        }

        public OrderingChunk Chunk(int id) {
            // Unknown ids throw KeyNotFoundException from the dictionary.
            return chunksMap[id];
        }

        public OrderingChunk CurrentOrderChunk() {
            return Chunk(currentChosenChunkId);
        }

        public void RestartTimer() {
            timer.Start(0);
        }
    }
}
