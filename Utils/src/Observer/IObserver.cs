/*
 * Contract for a receiver that a subject calls with a Notification.
 */
namespace Utils.Observer
{
    public interface IObserver
    {
        void Notify(Notification info);
    }
}
