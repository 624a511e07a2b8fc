using System.Net.Http;
using FreshMvvm;
using Plugin.Connectivity;
using Xamarin.Essentials;
using GALTETRO.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.CrossPlatformTintedImage.Abstractions;
using Cross.Pie.Abstractions;
using static GALTETRO.Models.User;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyResultsPage : ContentPage
    {
    }
}
