using Microsoft.Practices.Prism.PubSubEvents;

namespace WellaVo.Infrastructure
{
    public class LoginEvent : PubSubEvent<bool>
    {
        public LoginEvent() : base() { }
    }
}
