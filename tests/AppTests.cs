/*
 * Runs the shared app's bridge without a device. Each test builds a fresh App, finds the
 * HybridWebView on MainView and plays the page by calling InvokeAction with the JSON the
 * JavaScript bridge would pass. Answers are caught from EvaluateJavascript changes. Static host
 * state (permissions, geolocation, media, platform, share) is set per test, which is why parallel
 * runs are disabled. The last tests call FileViewModel and LocationViewModel directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.CameraView.Abstractions;
using Plugin.Media;
using Rentarel.Peltavex.Mobile.Controls;
using Rentarel.Peltavex.Mobile.Enums;
using Rentarel.Peltavex.Mobile.ViewModels;
using Rentarel.Peltavex.Mobile.Views;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentarel.Peltavex.Tests
{
    // The shared app's native actions, as the page calls them through the HybridWebView on MainView.
    public class AppTests
    {
        readonly NavigationPage navigation;
        /// <summary>
        /// Send calls this view's InvokeAction, the same method JSBridge calls.
        /// </summary>
        readonly HybridWebView view;
        /// <summary>
        /// Holds each answer with the prefix up to the first '#' cut off, as the renderer does, so
        /// "12#cb('');" is kept as "cb('');".
        /// </summary>
        readonly List<string> scripts = new List<string>();

        public AppTests()
        {
            // This state is static and outlives a test. Each test therefore starts with nothing
            // allowed or granted, no last known location and location services on.
            Permissions.Allowed.Clear();
            Permissions.Granted.Clear();
            Geolocation.LastKnown = null;
            Geolocation.IsEnabled = true;
            // A new App per test gives a fresh navigation stack whose current page is MainView.
            navigation = (NavigationPage)new Mobile.App().MainPage;
            // Single throws unless the page holds exactly one HybridWebView.
            view = navigation.CurrentPage.Descendants().OfType<HybridWebView>().Single();
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(HybridWebView.EvaluateJavascript))
                    scripts.Add(view.EvaluateJavascript.Substring(view.EvaluateJavascript.IndexOf('#') + 1));
            };
        }

        /// <summary>
        /// Polls for up to five seconds, for results that arrive after the call returns.
        /// </summary>
        static void Until(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(condition, 5000));

        /// <summary>
        /// Builds the bridge message: Send("takePicture", "Front") passes
        /// {"key":"takePicture","value":"Front","callback":"cb"}.
        /// </summary>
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
            // The confirmation panel is the only Frame with triggers. Its TranslationY is 0 when
            // the panel is shown and 100 when it is hidden.
            var confirmation = page.Descendants().OfType<Frame>().Single(f => f.Triggers.Count > 0);
            Assert.Equal(CameraOptions.Front, preview.CameraSide);
            Assert.True(page.Tap("icon_toogle_camera"));
            // The toggle turns Front to Back, which is the same enum value as Rear.
            Assert.Equal(CameraOptions.Back, preview.CameraSide);

            // This static value holds the bytes the preview hands to its take-photo command.
            CameraPreview.Picture = new byte[] { 1, 2, 3 };
            Assert.True(page.Tap("TakePhoto_Tapped"));
            Assert.True(photo.IsVisible);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)photo.Source.Stream()).ToArray());
            Assert.Equal(0, confirmation.TranslationY);

            // Choosing another photo hides the shot, restores the multibiometrics_user image and
            // drops the panel to 100.
            Assert.True(page.Tap("Quero escolher outra"));
            Assert.False(photo.IsVisible);
            Assert.Equal("multibiometrics_user", photo.Source.File);
            Assert.Equal(100, confirmation.TranslationY);

            CameraPreview.Picture = new byte[] { 4, 5 };
            page.Tap("TakePhoto_Tapped");
            // Only the confirmed shot is answered: {4, 5} in base64 is "BAU=", and the earlier {1,
            // 2, 3} never reaches the page.
            Assert.True(page.Tap("Sim"));
            Assert.IsType<MainView>(navigation.CurrentPage);
            Assert.Equal("cb('BAU=');", scripts.Single());
        }

        [Fact]
        public void TakePicture_OnIOSAnswersTheConfirmedPhotoAsJpeg()
        {
            // A decodable PNG is needed because the iOS answer is JPEG.
            using (var bitmap = new SKBitmap(2, 2))
                CameraPreview.Picture = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
            // RuntimePlatform is static, so it is set back to Android once the answer has come.
            Device.RuntimePlatform = Device.iOS;
            var page = OpenCamera("Front");
            page.Tap("TakePhoto_Tapped");
            page.Tap("Sim");
            Until(() => scripts.Count == 1);
            Device.RuntimePlatform = Device.Android;
            // JPEG data starts with bytes FF D8 FF, whose base64 begins "/9j/".
            Assert.StartsWith("cb('/9j/", scripts[0]);
        }

        [Fact]
        public void TakePicture_BackArrowAnswersEmpty()
        {
            var page = OpenCamera("Back");
            // Leaving by the back arrow pops to MainView and answers an empty string.
            Assert.True(page.Tap("BackButton"));
            Assert.IsType<MainView>(navigation.CurrentPage);
            Assert.Equal("cb('');", scripts.Single());
        }

        [Fact]
        public void RequestPermission_AnswersSuccessWhenAllAreGranted()
        {
            Permissions.Allowed.UnionWith(new[] { "Camera", "Microphone" });
            Send("requestPermission", "[\"Camera\",\"Microphone\"]");
            Assert.Equal("cb('{\"success\":true,\"response\":\"Permissões concedidas\"}');", scripts.Single());
        }

        [Fact]
        public void RequestPermission_NamesTheFirstRefusedOrUnknown()
        {
            Permissions.Allowed.Add("Camera");
            // Camera is allowed but Microphone is not, so the answer names Microphone and stops
            // there; Photos is not mentioned.
            Send("requestPermission", "[\"Camera\",\"Microphone\",\"Photos\"]");
            // Sms gets the not-found answer instead of a refusal.
            Send("requestPermission", "[\"Sms\"]");
            Assert.Equal(new[]
            {
                "cb('{\"success\":false,\"response\":\"Permissão não concedida para Microphone\"}');",
                "cb('{\"success\":false,\"response\":\"Permissão não encotrada\"}');"
            }, scripts);
        }

        [Fact]
        public void GetCurrentLocation_AnswersTheFixAndReusesARecentAccurateOne()
        {
            Permissions.Granted.Add("LocationWhenInUse");
            Geolocation.Fix = new Location(-23.5, -46.6) { Accuracy = 150 };
            // Answers go to window.csharpCallback, not the sent callback, with coordinates as
            // [longitude, latitude]: Location(-23.5, -46.6) answers [-46.6,-23.5].
            Send("getCurrentLocation", "");
            Geolocation.Fix = new Location(-22.9, -43.2) { Accuracy = 10 };
            Send("getCurrentLocation", "");
            Geolocation.Fix = new Location(1, 2) { Accuracy = 10 };
            // The 150 fix was not reused and the 10 one was answered; now that recent 10 fix is
            // reused, and the new fix at (1, 2) is ignored.
            Send("getCurrentLocation", "");
            Assert.Equal(new[]
            {
                "window.csharpCallback('{\"coordinates\":[-46.6,-23.5],\"accuracy\":150.0,\"errorMessage\":\"\"}');",
                "window.csharpCallback('{\"coordinates\":[-43.2,-22.9],\"accuracy\":10.0,\"errorMessage\":\"\"}');",
                "window.csharpCallback('{\"coordinates\":[-43.2,-22.9],\"accuracy\":10.0,\"errorMessage\":\"\"}');"
            }, scripts);
        }

        [Fact]
        public void GetCurrentLocation_AnswersWhyThereIsNoFix()
        {
            Geolocation.Fix = new Location(-23.5, -46.6) { Accuracy = 10 };
            // Without LocationWhenInUse granted, the answer asks for location access, with null
            // coordinates and accuracy.
            Send("getCurrentLocation", "");
            Permissions.Granted.Add("LocationWhenInUse");
            Geolocation.IsEnabled = false;
            // When the permission is granted but location services are off, the answer says the
            // phone could not be found.
            Send("getCurrentLocation", "");
            Assert.Equal(new[]
            {
                "window.csharpCallback('{\"coordinates\":null,\"accuracy\":null,\"errorMessage\":\"Para prosseguir é necessário permitir acesso ao serviço de geolocalização\"}');",
                "window.csharpCallback('{\"coordinates\":null,\"accuracy\":null,\"errorMessage\":\"Não conseguimos te encontrar, verifique se a localização do celular está ativa\"}');"
            }, scripts);
        }

        [Fact]
        public void ShareLink_HandsTheLinkToTheShareSheet()
        {
            ShareTextRequest shared = null;
            Action<ShareTextRequest> sheet = request => shared = request;
            // Share.Requested is static, so the handler is removed right after the call to keep it
            // out of later tests.
            Share.Requested += sheet;
            Send("shareLink", "{\"Uri\":\"https://x.example/1\",\"Subject\":\"S\",\"Text\":\"T\",\"Title\":\"Ti\"}");
            Share.Requested -= sheet;
            Assert.Equal(("https://x.example/1", "S", "T", "Ti"), (shared.Uri, shared.Subject, shared.Text, shared.Title));
        }

        [Fact]
        public void BackButton_RunsThePageHandlerAndStays()
        {
            // True means the back press was handled: the page's window.backButton runs and
            // MainView stays.
            Assert.True(navigation.SendBackButtonPressed());
            Assert.IsType<MainView>(navigation.CurrentPage);
            Assert.Equal("window.backButton('');", scripts.Single());
        }

        [Fact]
        public void Bridge_IgnoresEmptyUnknownOrUnsafeCallsAndEscapesAnswers()
        {
            // Empty input, an unknown key and a callback that is not a bare name all give no
            // answer. A requestPermission with [] succeeds elsewhere, so its silence here comes
            // from the callback alone.
            view.InvokeAction("");
            Send("unknown", "x");
            Send("requestPermission", "[]", "alert(1);cb");
            // Quotes the answer for a single-quoted JS string: ' becomes \', CR and LF become \r
            // and \n, and \ is doubled.
            view.InvokeCallback("it's\r\na \\ b", "cb");
            Assert.Equal("cb('it\\'s\\r\\na \\\\ b');", scripts.Single());
        }

        [Fact]
        public async Task GetPicture_AnswersThePhotoAsBase64()
        {
            var files = new FileViewModel();
            // CrossMedia.Current is static, so every host field is set here.
            CrossMedia.Current.IsCameraAvailable = true;
            CrossMedia.Current.CameraPicture = new byte[] { 1, 2, 3 };
            CrossMedia.Current.PickedFile = Path.GetTempFileName();
            File.WriteAllBytes(CrossMedia.Current.PickedFile, new byte[] { 9 });
            // The camera's {1, 2, 3} answers "AQID", and the picked file's single byte 9 answers
            // "CQ==".
            Assert.Equal("AQID", await files.GetPicture(PictureFromEnum.Camera));
            Assert.Equal("CQ==", await files.GetPicture(PictureFromEnum.Gallery));
        }

        [Fact]
        public async Task GetPicture_FailsWithoutCameraOrPick()
        {
            var files = new FileViewModel();
            CrossMedia.Current.IsCameraAvailable = false;
            CrossMedia.Current.PickedFile = null;
            // ThrowsAsync<Exception> accepts only Exception itself, not a subclass, with the
            // no-camera and no-file messages.
            Assert.Equal("A câmera não está disponível", (await Assert.ThrowsAsync<Exception>(() => files.GetPicture(PictureFromEnum.Camera))).Message);
            Assert.Equal("Não foi possível pegar o arquivo, tente novamente", (await Assert.ThrowsAsync<Exception>(() => files.GetPicture(PictureFromEnum.Gallery))).Message);
        }

        [Fact]
        public async Task GetCurrentAddress_AnswersTheNearestPlacemarkOrNull()
        {
            var locations = new LocationViewModel();
            Geocoding.Placemarks.Clear();
            Assert.Null(await locations.GetCurrentAddress(-23.5, -46.6));
            var far = new Placemark { Location = new Location(-22.9, -43.2) };
            var near = new Placemark { Location = new Location(-23.6, -46.7) };
            Geocoding.Placemarks.AddRange(new[] { far, near });
            // Far is listed first, so getting back the very near instance shows that the nearest
            // placemark to (-23.5, -46.6) is chosen, not the first.
            Assert.Same(near, await locations.GetCurrentAddress(-23.5, -46.6));
        }
    }
}
