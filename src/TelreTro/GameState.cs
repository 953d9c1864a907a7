namespace TelreTro
{
    /// <summary>
    /// Base of every screen (State_*) and popup (Popup_*). The GameManager opens it from its
    /// prefab and closes it; a state replaces the current one, a popup stacks over it.
    /// </summary>
    public class GameState : Base
    {
        /// <summary>
        /// The game manager, reachable as gameManager and as this.gameManager.
        /// </summary>
        protected new Game gameManager
        {
            get { return Base.gameManager; }
        }

        /// <summary>
        /// What the device back button does. By default a popup closes itself; a state does
        /// nothing.
        /// </summary>
        public virtual void Back()
        {
            Base.gameManager.Back(this);
        }

        /// <summary>
        /// Closes this popup or state, whatever its Back does; OnPostClosed runs afterwards.
        /// </summary>
        public void Close()
        {
            Base.gameManager.Close(this);
        }

        /// <summary>
        /// Runs once this popup or state has been closed, by any path.
        /// </summary>
        protected virtual void OnPostClosed()
        {
        }

        internal void NotifyClosed()
        {
            OnPostClosed();
        }
    }
}
