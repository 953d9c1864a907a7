using LorviRa.Foundation.Base;
using LorviRa.Presentation.HintSystem;

namespace LorviRa.Game.Gameplay.HintSystem
{
    /// <summary>
    /// One possible hint; the one with the highest Priority is shown.
    /// </summary>
    public interface Hint : Destroyable
    {
        HintSequence CreateHintSequence(State_InGame gameState);

        int Priority();
    }
}
