namespace LorviRa.Foundation.Base.TimeManagement
{
    /// <summary>
    /// A channel named by a number; channels with the same id are equal.
    /// </summary>
    public class IDedChannel : Channel
    {
        private readonly int id;

        public IDedChannel(int id)
        {
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            var other = obj as IDedChannel;
            return other != null && other.id == id;
        }

        public override int GetHashCode()
        {
            return id;
        }
    }
}
