/*
 * Contract for a subject that keeps observers and passes them a Notification.
 */
namespace Utils.Observer
{
    public interface IObserveable
    {
        void Register(IObserver anObserver);

        void UnRegister(IObserver anObserver);

        void NotifyObservers(Notification info);
    }
}
