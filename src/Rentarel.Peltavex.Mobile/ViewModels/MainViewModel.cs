/*
 * Serves the native actions a hosted web page can ask for. The constructor registers five handlers
 * on the IWebView under string keys. Each handler gets a value and a JavaScript function name,
 * then does its native work: the camera page, permission prompts, location, a game scene or the
 * share sheet. Most handlers report back through InvokeCallback as a base64 picture, a JSON reply
 * or the game's result text. UI work is queued on the main thread, because pages, navigation and
 * prompts must run there.
 */
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rentarel.Peltavex.Mobile.DependencyServices;
using Rentarel.Peltavex.Mobile.DTOs;
using Rentarel.Peltavex.Mobile.Enums;
using Rentarel.Peltavex.Mobile.Extensions;
using Rentarel.Peltavex.Mobile.Interfaces;
using Rentarel.Peltavex.Mobile.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Rentarel.Peltavex.Mobile.Enums.PictureFromEnum;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private string uri;
        private bool isFaceDetectionSupported;

        public string Uri { get => uri; set => SetProperty(ref uri, value); }

        public bool IsFaceDetectionSupported { get => isFaceDetectionSupported; set => SetProperty(ref isFaceDetectionSupported, value); }

        public INavigation Navigation { get; }

        public IWebView WebView { get; }

        /// <summary>
        /// All five keys are registered on the given web view, so building a second view model on
        /// the same view throws on the duplicate keys.
        /// </summary>
        public MainViewModel(INavigation navigation, IWebView webView, string uri)
        {
            this.Uri = uri;
            this.Navigation = navigation;
            this.WebView = webView;
            this.WebView.RegisterAction("takePicture", TakePicture);
            this.WebView.RegisterAction("requestPermission", RequestPermission);
            this.WebView.RegisterAction("getCurrentLocation", GetCurrentLocation);
            this.WebView.RegisterAction("openGame", OpenGame);
            this.WebView.RegisterAction("shareLink", ShareLink);

            // GetCurrentLocation relies on this instance.
            this.LocationViewModel = new LocationViewModel();
        }

        public LocationViewModel LocationViewModel { set; get; }

        /// <summary>
        /// The camera page is built and pushed inside a main-thread block. The callback name is
        /// kept for the photo and cancel events.
        /// </summary>
        private async void TakePicture(string param, string callback)
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // param names the camera side. An unparsable or missing name falls back to
                    // Rear.
                    var cameraView = new CameraView(Enum.TryParse<Plugin.CameraView.Abstractions.CameraOptions>(param, out var option) ? option : Plugin.CameraView.Abstractions.CameraOptions.Rear);

                    cameraView.OnTakePhoto += async (source, e) =>
                    {
                        // On iOS only, the picture is re-encoded as JPEG at quality 80 off the
                        // main thread before it is sent. Other platforms send the bytes as
                        // captured.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            using (var image = await CrossImageEdit.Current.CreateImageAsync(e.Picture))
                            {
                                e.Picture = await Task.Run(() => image.ToJpeg(80f));
                            }
                        }

                        // The page receives the picture bytes as a base64 string.
                        WebView.InvokeCallback(Convert.ToBase64String(e.Picture), callback);
                    };

                    cameraView.OnCancel += (sender, e) =>
                    {
                        // Cancelling sends an empty string, so the page can tell a cancel apart
                        // from a photo.
                        WebView.InvokeCallback("", callback);
                    };

                    await Navigation.PushAsync(cameraView);
                });
            });
        }

        /// <summary>
        /// The page gets the game's result text as its callback argument.
        /// </summary>
        private void OpenGame(string param, string callback)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Subscribing comes before OpenGame, so a finish message sent while the game opens
                // is not missed.
                MessagingCenter.Subscribe<Application, string>(Application.Current, "GAMEFINISH", (sender, result) =>
                {
                    // Unsubscribing inside the handler makes it run once, so later GAMEFINISH
                    // messages do not answer this callback again.
                    MessagingCenter.Unsubscribe<Application, string>(Application.Current, "GAMEFINISH");
                    WebView.InvokeCallback(result, callback);
                });
                DependencyService.Get<IPeltavexGame>().OpenGame(param);
            });
        }

        private void RequestPermission(string param, string callback)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // param is a JSON array of PermissionEnum values, given as numbers or names. It is
                // parsed before the try block.
                var permissions = JsonConvert.DeserializeObject<List<PermissionEnum>>(param);
                NativeActionResponseDTO response;

                try
                {
                    await RequestPermissions(permissions);
                    // On success the reply text is a fixed Portuguese message. On failure it is
                    // the message of the exception that stopped the loop.
                    response = new NativeActionResponseDTO(true, "Permissões concedidas");
                }
                catch(Exception ex)
                {
                    response = new NativeActionResponseDTO(false, ex.Message);
                }

                // ToJson uses the JsonProperty names, so the page gets for example
                // {"success":false,"response":"…"}.
                WebView.InvokeCallback(response.ToJson(), callback);
            });
        }

        /// <summary>
        /// Requests permissions one at a time in list order and throws at the first one that is not
        /// granted. Permissions granted before that point stay granted. An empty list completes
        /// without prompting.
        /// </summary>
        public async Task RequestPermissions(List<PermissionEnum> permissions)
        {
            foreach (var permission in permissions)
            {
                var status = await RequestSinglePermission(permission);
                if (status != PermissionStatus.Granted)
                {
                    throw new Exception($"Permissão não concedida para {Enum.GetName(typeof(PermissionEnum), permission)}");
                }
            }
        }

        /// <summary>
        /// Checks the current status first, so the user is prompted only when the permission is not
        /// already granted. Enum values with no mapping throw.
        /// </summary>
        public async Task<PermissionStatus> RequestSinglePermission(PermissionEnum permission)
        {
            PermissionStatus status;

            Xamarin.Essentials.Permissions.BasePlatformPermission permissionInstance = permission switch
            {
                PermissionEnum.Photos => new Xamarin.Essentials.Permissions.Photos(),
                PermissionEnum.Phone => new Xamarin.Essentials.Permissions.Phone(),
                PermissionEnum.NetworkState => new Xamarin.Essentials.Permissions.NetworkState(),
                PermissionEnum.Media => new Xamarin.Essentials.Permissions.Media(),
                PermissionEnum.LocationWhenInUse => new Xamarin.Essentials.Permissions.LocationWhenInUse(),
                PermissionEnum.Camera => new Xamarin.Essentials.Permissions.Camera(),
                PermissionEnum.Vibrate => new Xamarin.Essentials.Permissions.Vibrate(),
                PermissionEnum.StorageWrite => new Xamarin.Essentials.Permissions.StorageWrite(),
                PermissionEnum.StorageRead => new Xamarin.Essentials.Permissions.StorageRead(),
                PermissionEnum.Microphone => new Xamarin.Essentials.Permissions.Microphone(),
                _ => throw new Exception("Permissão não encotrada")
            };

            status = await CheckPermission(permissionInstance);
            if (status != PermissionStatus.Granted)
            {
                status = await permissionInstance.RequestAsync();
            }
            return status;
        }
        /// <summary>
        /// Returns the platform's current status without prompting.
        /// </summary>
        public async Task<PermissionStatus> CheckPermission<T>(T permission) where T : Xamarin.Essentials.Permissions.BasePermission
        {
            return await permission.CheckStatusAsync();
        }

        /// <summary>
        /// The callback name is not used. Any exception, including bad JSON, is caught and ignored,
        /// so the page receives no reply from this action.
        /// </summary>
        public async void ShareLink(string param, string callback)
        {
            try
            {
                var shareData = JsonConvert.DeserializeObject<ShareDTO>(param);

                var request = new ShareTextRequest
                {
                    Uri = shareData.Uri,
                    Subject = shareData.Subject,
                    Text = shareData.Text,
                    Title = shareData.Title
                };

                await Xamarin.Essentials.Share.RequestAsync(request);
            }
            catch(Exception)
            {

            }
        }

        private async void GetCurrentLocation(string param, string callback)
        {
            LocationDTO response;
            try
            {
                // Failures here, such as a thrown location error, become an ErrorMessage reply
                // instead of escaping the async void method.
                var location = await LocationViewModel.GetCurrentLocation();

                response = new LocationDTO
                {
                    Accuracy = location.Accuracy,
                    Coordinates = new[] { location.Longitude, location.Latitude },
                    ErrorMessage = ""
                };

            }
            catch(Exception ex)
            {
                // On failure, coordinates and accuracy stay null and serialize as null.
                response = new LocationDTO
                {
                    ErrorMessage = ex.Message
                };
            }

            // The camel-case resolver gives the keys coordinates, accuracy and errorMessage.
            var json = JsonConvert.SerializeObject(response, new JsonSerializerSettings { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });
            // The reply always goes to window.csharpCallback, which passes the name pattern. The
            // callback argument from the page is ignored.
            WebView.InvokeCallback(json, "window.csharpCallback");
        }
    }
}
