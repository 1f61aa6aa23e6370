// Stand-in for Prism.Events.IEventAggregator (Prism library). The code here only holds a reference
// to it, so it declares no members.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }
}
