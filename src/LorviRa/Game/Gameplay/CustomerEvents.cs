using DG.Tweening;

namespace LorviRa.Game.Gameplay {
    /// <summary>
    /// The customer is set once at construction and cannot be reassigned; subclasses differ only by
    /// type, so handlers tell entered, serviced and missed customers apart by class.
    /// </summary>
    public abstract class CustomerEvent : GameEvent {
        public readonly Customer customer;

        public CustomerEvent(Customer customer) {
            this.customer = customer;
        }
    }

    public class CustomerEnteredEvent : CustomerEvent {
        public CustomerEnteredEvent(Customer customer) : base(customer) {
        }
    }

    public class CustomerServicedEvent : CustomerEvent {
        public CustomerServicedEvent(Customer customer) : base(customer) {
        }
    }

    public class CustomerMissedEvent : CustomerEvent {
        public CustomerMissedEvent(Customer customer) : base(customer) {
        }
    }
}
