/*
 * Turns the inspection record Insp, inherited from InspectionSegmentService, into display strings
 * for a checkout summary. LoadDetails runs on a background task. It picks which count row applies
 * by service type, builds the sample-size text, and hides prices while they are unconfirmed. The
 * results go into generated observable properties that raise change notifications.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class CheckoutSegmentService : InspectionSegmentService
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public CheckoutSegmentService
        (
            INavigationService navigationService,
            IServiceProvider serviceProvider,
            InspectionSegmentServiceConfig config
        ) : base(config)
        {
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        protected override async Task LoadDetails()
        {
            await Task.Run(() =>
            {
                // Types FA, FAS and SA are audits and show the worker count, except FAS. All other
                // types show the sample size, except CLS. These flags are only ever set here and
                // are never reset to false.
                if(Insp.ServiceTypeId != (int)EnumServiceType.FA 
                    && Insp.ServiceTypeId != (int)EnumServiceType.FAS 
                    && Insp.ServiceTypeId != (int)EnumServiceType.SA)
                {
                    if(Insp.ServiceTypeId != (int)EnumServiceType.CLS) {
                        HasSampleSize = true;
                    }
                }
                else
                {
                    HasNbOfWorkers = Insp.ServiceTypeId != (int)EnumServiceType.FAS;
                }
                string orderUnit = "";
                // A null OrderUnit counts as empty. Any unit containing "other" in any letter
                // case, such as "Other", uses the free-text OrderUnitOther instead.
                if((Insp.OrderUnit??"").IndexOf("other", StringComparison.OrdinalIgnoreCase) > -1) {
                    orderUnit = Insp.OrderUnitOther;
                }
                else {
                    orderUnit = Insp.OrderUnit;
                }

                // For example, SampleSize 80, OrderQty 1000 and unit "pcs" give "Inspect 80 pcs
                // out of 1000 pcs", with both numbers wrapped in orange span markup.
                SampleSize = $"Inspect <span style='color:#ed6103;'>{Insp.SampleSize}</span> {orderUnit} out of <span style='color:#ed6103;'>{Insp.OrderQty}</span> {orderUnit}";
                NbOfWorkers = Insp.FactoryNumberOfWorkers;
                Service = Insp.ServiceTypeId == (int)EnumServiceType.FA 
                    || Insp.ServiceTypeId == (int)EnumServiceType.FAS 
                    || Insp.ServiceTypeId == (int)EnumServiceType.SA
                    ? "Audit" : "Inspection";
                // A null ManDay shows as "0".
                Manday = Insp.ManDay.GetValueOrDefault().ToString();
                var uncConfByCate = InspectionHelper.IsPriceUnconfirmedByCate(Insp.PaymentAmountValid);
                var uncConfByArea = InspectionHelper.IsPriceUnconfirmedByArea(Insp.PaymentAmountValid);
                // If either check on PaymentAmountValid reports the price as unconfirmed, all
                // three amounts show "--" instead of a dollar value.
                var uncConf = uncConfByCate || uncConfByArea;
                MandayRate = uncConf ? "--" : "$" + Insp.ManDayRate.ToString();
                PaymentAmount = uncConf ? "--" : "$" + Insp.PaymentAmount.ToString();
                InspAmount = uncConf ? "--" : "$" + Insp.InspectionAmount.ToString();
                // A null PaymentStatus becomes 0, so HavePayment is true only when the status is
                // exactly 200.
                HavePayment = Insp.PaymentStatus.GetValueOrDefault() == 200;
            });
        }

        public Command PopupSelVendor
        {
            get; set;
        }

        private bool _popupLoading;
        public bool PopupLoading
        {
            get => _popupLoading;
            // Raises a notification on every set, even when the value is unchanged, unlike the
            // generated properties below.
            set
            {
                _popupLoading = value;
                OnPropertyChanged(nameof(PopupLoading));
            }
        }

        /// <summary>
        /// Each attributed field generates a public property, such as HasNbOfWorkers, which
        /// LoadDetails assigns. That generation is why the class is partial.
        /// </summary>
        [ObservableProperty]
        private bool _hasNbOfWorkers;
        [ObservableProperty]
        private string _nbOfWorkers;
        [ObservableProperty]
        private bool _hasSampleSize;
        [ObservableProperty]
        private string _sampleSize;
        [ObservableProperty]
        private string _service;
        [ObservableProperty]
        private string _manday;
        [ObservableProperty]
        private string _mandayRate;
        [ObservableProperty]
        private string _paymentAmount;
        [ObservableProperty]
        private string _inspAmount;
        [ObservableProperty]
        private bool _havePayment;
    }
}
