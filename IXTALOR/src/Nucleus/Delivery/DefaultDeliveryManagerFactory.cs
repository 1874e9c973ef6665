/*
 * Builds a delivery manager around a strategy chosen by type, passing the observer on to it. Auto,
 * Individual and Multiple map to their strategies, and the AtLeastOnce and ExactlyOnce aliases
 * land in the Multiple and Individual cases. Any other value, including
 * FireAndForgetWithoutConfirmation and its AtMostOnce alias, throws ArgumentOutOfRangeException.
 */
using System;

namespace IXTALOR.Nucleus.Delivery {
    public static class DefaultDeliveryManagerFactory {
        public static IDeliveryManager<TPayload> Create<TPayload>(DeliveryStrategyType strategyType,
                                                                  IDeliveryObserver deliveryObserver) {
            IDeliveryStrategy<TPayload> strategy;
            switch (strategyType) {
                case DeliveryStrategyType.Auto:
                    strategy = new AutoDeliveryStrategy<TPayload>(deliveryObserver);
                    break;
                case DeliveryStrategyType.Individual:
                    strategy = new IndividualDeliveryStrategy<TPayload>(deliveryObserver);
                    break;
                case DeliveryStrategyType.Multiple:
                    strategy = new MultipleDeliveryStrategy<TPayload>(deliveryObserver);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(strategyType), strategyType, null);
            }
            return new DefaultDeliveryManager<TPayload>(strategy);
        }
    }
}
