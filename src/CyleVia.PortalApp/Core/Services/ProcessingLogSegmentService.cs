/*
 * Turns the progress-bar entries returned for the current inspection into a timeline list the view
 * binds to. Each time the log is reloaded, LoadDetails fetches the entries, stops early with a tip
 * or silently when the call fails, then walks the entries in order. Primary entries and entries
 * whose Status is not 1 become rows, and a secondary entry is folded into the row added just
 * before it. The finished rows replace ProBarList in one step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using VControl.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.ObjectModel;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Helpers;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class ProcessingLogSegmentService : InspectionSegmentService
    {
        public Command PopupSelVendor { get; set; }
        private readonly IInspectionService _inspService;
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Backing field for PopupLoading; the setter raises a change notification on every
        /// assignment, even when the value is the same.
        /// </summary>
        bool _popupLoading = false;
        public bool PopupLoading
        {
            get => _popupLoading;
            set { _popupLoading = value; OnPropertyChanged(nameof(PopupLoading)); }
        }

        [ObservableProperty]
        private ObservableCollection<OrderProgressBarM> _proBarList;
        /// <summary>
        /// The inspection service is resolved from the provider here, while the navigation service
        /// is taken straight from the constructor.
        /// </summary>
        public ProcessingLogSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(config)
        {
            _inspService = serviceProvider.GetRequiredService<IInspectionService>();
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Reloads the whole log each time the view is shown.
        /// </summary>
        public override Task LoadAllLog() => Insp == null ? Task.CompletedTask : LoadDetails();

        /// <summary>
        /// Replaces ProBarList each time it runs, so rows from an earlier load are discarded.
        /// </summary>
        protected override async Task LoadDetails()
        {
            var result = await _inspService.GetProgressBar(Id);
            // A failed result with ErrorLevel.None ends the load without any message to the user.
            if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
                return;

            // A failed result with a message shows that message; a failed result without a message
            // falls through to the data checks.
            if (!result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
            {
                await ShowHelper.Tips(result.Msg);
                return;
            }

            if (result == null || result.Data == null)
            {
                await ShowHelper.Tips("Data is empty");
                return;
            }

            // Built in a plain list first and wrapped at the end, so the bound collection changes
            // once and not once per row.
            List<OrderProgressBarM> list = new();
            foreach (var item in result.Data)
            {
                // The most recently added row, which a following secondary entry attaches to.
                OrderProgressBarM last = list.LastOrDefault();
                // Entries with Status 1 are split into primary rows and secondary details; all
                // other entries become rows with Type None.
                if (item.Status == 1)
                {
                    // CurrStatus 1 marks a primary row as Odd; any other CurrStatus marks it Even.
                    if (item.Primary == 1)
                        list.Add(new OrderProgressBarM()
                        {
                            Date = item.Date,
                            Title = item.Title,
                            TitleColor = Colors.Black,
                            Type = item.CurrStatus == 1 ? TimeLineItemType.Odd : TimeLineItemType.Even
                        });
                    else
                    {
                        // A secondary entry's Title overwrites the previous row's Details, so when
                        // several follow one primary row, only the last one's text is kept.
                        last!.Details = item.Title;
                        // The previous row keeps its own Date unless that Date is blank, in which
                        // case the secondary entry's Date is used.
                        if (string.IsNullOrWhiteSpace(last.Date))
                            last.Date = item.Date;
                    }
                }
                else
                {
                    list.Add(new OrderProgressBarM()
                    {
                        Date = item.Date,
                        Title = item.Title,
                        TitleColor = Colors.Black,
                        Type = TimeLineItemType.None
                    });
                }
            }

            ProBarList = new ObservableCollection<OrderProgressBarM>(list);
        }
    }
}
