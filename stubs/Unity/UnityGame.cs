// Stand-in for the Unity game (an engine, not rebuilt here): plays the scene to its end at once
// and sends GAMEFINISH with a result made from the scene.
using Newtonsoft.Json;
using Rentarel.Peltavex.Mobile.DependencyServices;
using Xamarin.Forms;

namespace Unity
{
    public class UnityGame : IPeltavexGame
    {
        public void OpenGame(string sceneId)
        {
            MessagingCenter.Send(Application.Current, "GAMEFINISH", JsonConvert.SerializeObject(new { scene = sceneId, finished = true }));
        }
    }
}
