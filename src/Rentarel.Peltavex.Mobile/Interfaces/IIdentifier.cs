/*
 * Contract for something that supplies a string id.
 */
namespace Rentarel.Peltavex.Mobile.Interfaces
{
    public interface IIdentifier
    {
        string GetId();
    }
}
