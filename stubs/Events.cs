// Stand-in for the host framework's event bus (Aurora.Api): what is published is passed on,
// by event id, to the observables handed out.
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Aurora.Api
{
    public class EventMessage
    {
        public string From { get; }
        public string Id { get; }
        public object Param { get; }

        public EventMessage(string from, string id, object param)
        {
            From = from;
            Id = id;
            Param = param;
        }
    }

    public interface IEventObservable
    {
        IObservable<EventMessage> AsObservable(string eventId);
        IObservable<T> AsObservable<T>(string eventId);
    }

    public interface IEventPublisher
    {
        void Publish(EventMessage message);
    }

    public class EventHub : IEventObservable, IEventPublisher
    {
        private readonly Subject<EventMessage> _subject = new Subject<EventMessage>();

        public IObservable<EventMessage> AsObservable(string eventId)
        {
            return _subject.Where(msg => msg.Id == eventId);
        }

        public IObservable<T> AsObservable<T>(string eventId)
        {
            return AsObservable(eventId).OfType<T>();
        }

        public void Publish(EventMessage message)
        {
            _subject.OnNext(message);
        }
    }
}
