/*
 * Platform service that opens a game scene by its id.
 */
namespace Rentarel.Peltavex.Mobile.DependencyServices
{
    public interface IPeltavexGame
    {
        void OpenGame(string sceneId);
    }
}
