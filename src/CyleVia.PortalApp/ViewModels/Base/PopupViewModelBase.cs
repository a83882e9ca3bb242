/*
 * Sizes a popup from the device's main display and keeps that size current as the display changes.
 * The constructor subscribes to the display-change event and computes an initial size, and
 * FollowDisplay later detaches or reattaches that handler. SetSize converts pixels to
 * device-independent units and publishes PopupSize, and Loading is a separate bindable flag.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp.ViewModels.Base
{
    public class PopupViewModelBase : ViewModelBase, IPopupViewModelBase
    {
        private readonly IDeviceDisplay deviceDisplay;

        public PopupViewModelBase(
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService
            ) : base(
                navigationService,
                settingService,
                identityService,
                needLoading: true)
        {

            // The instance is stored so that the same object is used to add and remove the
            // handler.
            deviceDisplay = DeviceDisplay.Current;
            deviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;

            var info = deviceDisplay.MainDisplayInfo;
            // Computing the size here means PopupSize has a value before any display change
            // arrives.
            SetSize(info);
        }

        /// <summary>
        /// Follows display changes only while a popup shows this view model, so a closed one is
        /// not kept alive by the app-wide display event.
        /// </summary>
        public void FollowDisplay(bool follow)
        {
            // Removing the handler first keeps repeated calls with true from attaching it twice.
            deviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
            if (follow)
            {
                deviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
            }
        }

        private void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            var display = e.DisplayInfo;
            SetSize(display);
        }

        protected virtual void SetSize(DisplayInfo displayInfo)
        {
            var width = displayInfo.Width;
            // The height is cut to 80% while the width stays full, so 1080x2400 pixels at density
            // 2.75 gives about 392.7x698.2 units.
            var height = displayInfo.Height * .8;
            var density = displayInfo.Density;
            PopupSize = new Size(width / density, height / density);
        }

        Size _popupSize;
        public Size PopupSize    
        {
            get => _popupSize;
            set
            {
                _popupSize = value;
                // This notifies on every set, even when the new size equals the old one.
                OnPropertyChanged(nameof(PopupSize));
            } 
        }

        bool _loading;
        public bool Loading 
        {
            get => _loading;
            set
            {
                _loading = value;
                OnPropertyChanged(nameof(Loading));
            }
        }
    }
}
