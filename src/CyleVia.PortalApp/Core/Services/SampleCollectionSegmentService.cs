/*
 * Holds the sample collection form as observable properties bound by its view: quantity, sample
 * type, comments, courier account and recipient details, plus the unit picker. LoadDetails fills
 * UnitList and selects its first entry. Selecting a unit copies its Value into Units through
 * OnUnitChanged, so Units tracks the picker.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Core.Services
{
    /// <summary>
    /// The sample collection form: sample quantity and unit, and the courier recipient. No page
    /// lists this segment yet, so it only fills the unit list its picker shows.
    /// </summary>
    public partial class SampleCollectionSegmentService : InspectionSegmentService
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public SampleCollectionSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(config)
        {
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        protected override async Task LoadDetails()
        {
            // Both assignments run inside Task.Run, and LoadDetails completes once they have been
            // made.
            await Task.Run(() =>
            {
                // Builds a new list on each load from four fixed units, with the same text as Id
                // and Value, and replaces UnitList so bindings pick up the new collection.
                UnitList = new ObservableCollection<PickerM>(new[] { "pieces", "sets", "pairs", "other" }.Select(u => new PickerM { Id = u, Value = u }));
                // Selects "pieces", which raises OnUnitChanged and sets Units to "pieces".
                Unit = UnitList.FirstOrDefault();
            });
        }

        [ObservableProperty]
        private string _quantity;
        [ObservableProperty]
        private string _units;
        [ObservableProperty]
        private string _sampleType;
        [ObservableProperty]
        private string _comments;
        [ObservableProperty]
        private string _accountNumber;
        [ObservableProperty]
        private string _recipient;
        [ObservableProperty]
        private string _recipientPhoneNumber;
        [ObservableProperty]
        private string _recipientAddress;
        [ObservableProperty]
        private string _recipientEmail;
        /// <summary>
        /// Starts empty so the picker has a list before LoadDetails runs.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerM> _unitList = new();
        [ObservableProperty]
        private PickerM _unit;
        [ObservableProperty]
        private string _unitOther;
        [ObservableProperty]
        private ObservableCollection<PickerM> _containerPickList = new();
        [ObservableProperty]
        private PickerM _clsTwentyContainer;

        /// <summary>
        /// A cleared selection (null) sets Units to null.
        /// </summary>
        partial void OnUnitChanged(PickerM value) => Units = value?.Value;
    }
}
