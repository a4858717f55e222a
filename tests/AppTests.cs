using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.CameraView.Abstractions;
using Plugin.Media;
using Rentarel.Peltavex.Mobile;
using Rentarel.Peltavex.Mobile.Controls;
using Rentarel.Peltavex.Mobile.Enums;
using Rentarel.Peltavex.Mobile.ViewModels;
using Rentarel.Peltavex.Mobile.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentarel.Peltavex.Tests
{
    // The shared app's jobs, as the page drives them through the HybridWebView on MainView.
    public class AppTests
    {
        readonly NavigationPage navigation;
        readonly HybridWebView view;
        readonly List<string> scripts = new List<string>();

        public AppTests()
        {
            Permissions.Allowed.Clear();
            Permissions.Granted.Clear();
            Geolocation.LastKnown = null;
            Geolocation.IsEnabled = true;
            navigation = (NavigationPage)new App().MainPage;
            view = navigation.CurrentPage.Descendants().OfType<HybridWebView>().Single();
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(HybridWebView.EvaluateJavascript))
                    scripts.Add(view.EvaluateJavascript.Substring(view.EvaluateJavascript.IndexOf('#') + 1));
            };
        }

        internal static void Until(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 5000));

        void Send(string key, string value, string callback = "cb") =>
            view.InvokeAction(JsonConvert.SerializeObject(new { key, value, callback }));

        CameraView OpenCamera(string side)
        {
            Send("takePicture", side);
            Until(() => navigation.CurrentPage is CameraView);
            return (CameraView)navigation.CurrentPage;
        }

        [Fact]
        public void TakePicture_AnswersTheConfirmedPhoto()
        {
            var page = OpenCamera("Front");
            var preview = page.Descendants().OfType<CameraPreview>().Single();
            var photo = page.Descendants().OfType<Image>().First();
            var confirmation = page.Descendants().OfType<Frame>().Single(f => f.Triggers.Count > 0);
            Assert.Equal(CameraOptions.Front, preview.CameraSide);
            Assert.True(page.Tap("icon_toogle_camera"));
            Assert.Equal(CameraOptions.Back, preview.CameraSide);

            CameraPreview.Picture = new byte[] { 1, 2, 3 };
            Assert.True(page.Tap("TakePhoto_Tapped"));
            Assert.True(photo.IsVisible);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)photo.Source.Stream()).ToArray());
            Assert.Equal(0, confirmation.TranslationY);

            Assert.True(page.Tap("Quero escolher outra"));
            Assert.False(photo.IsVisible);
            Assert.Equal("multibiometrics_user", photo.Source.File);
            Assert.Equal(100, confirmation.TranslationY);

            CameraPreview.Picture = new byte[] { 4, 5 };
            page.Tap("TakePhoto_Tapped");
            Assert.True(page.Tap("Sim"));
            Assert.IsType<MainView>(navigation.CurrentPage);
            Assert.Equal("cb('BAU=');", scripts.Single());
        }

        [Fact]
        public void TakePicture_BackArrowAnswersEmpty()
        {
            var page = OpenCamera("Back");
            Assert.True(page.Tap("BackButton"));
            Assert.IsType<MainView>(navigation.CurrentPage);
            Assert.Equal("cb('');", scripts.Single());
        }
    }
}
