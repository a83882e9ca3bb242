/*
 * Extends the product segment with requirement rows and audit flags that depend on the
 * inspection's service type. LoadDetails lets the base class load first, then reads one XML
 * section into ProductSpecialRequirementList. FA and SA read Root/SpecificInstruction with an
 * instruction and a weight per row, and FAS reads Root/SpecialOtherComments with a single text.
 * For any other service type the list is left as the base load set it. AfterLoadDetails then sets
 * which audit fields are shown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;
using System.Data;
using CyleVia.PortalApp.Extensions;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class ProductAndAuditReqSegmentService : ProductSegmentService, IPopupContainerViewModelBase
    {
        /// <summary>
        /// Set to true by AfterLoadDetails for any audit inspection; this class never sets it back
        /// to false.
        /// </summary>
        [ObservableProperty]
        private bool _hasProductAuditFamily;
        /// <summary>
        /// Set to true by AfterLoadDetails for an audit inspection unless it is SA with IsSedex;
        /// this class never sets it back to false.
        /// </summary>
        [ObservableProperty]
        private bool _hasProductAuditName;

        [ObservableProperty]
        private string _auditReqProductFamily;
        public ProductAndAuditReqSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(navigationService, serviceProvider, config)
        {
        }

        protected override async Task LoadDetails()
        {
            // The base load has to run first, because the service type checks below read Insp and
            // the list it may have set is then overwritten.
            await base.LoadDetails();

            if (Insp.ServiceTypeId == (int)EnumServiceType.FA || Insp.ServiceTypeId == (int)EnumServiceType.SA)
            {
                #region ProductSpecialRequirement

                IList<DataColumn> columns = new List<DataColumn>();
                columns.Add(new DataColumn("Instruction", typeof(string)));
                columns.Add(new DataColumn("Weight", typeof(string)));
                // Only the Instruction and Weight columns are requested, so the rows below can
                // index them by name.
                DataTable dt = XmlHelper.GetDataTable("Root/SpecificInstruction", columns);

                List<TextListM> resultData = new List<TextListM>();
                // Row numbers start at 1 and follow table order, so three rows get the Ids "1",
                // "2" and "3".
                int index = 1;
                foreach (DataRow item in dt.Rows)
                {
                    // A DBNull or null cell becomes an empty string, so Text and CorlWidth are
                    // never null; Weight is placed in CorlWidth.
                    resultData.Add(
                        new TextListM
                        {
                            Id = index.ToString(),
                            Text = item["Instruction"] == DBNull.Value || item["Instruction"] == null || item["Instruction"].ToString() == null ? "" : item["Instruction"].ToString(),
                            CorlWidth = item["Weight"] == DBNull.Value || item["Weight"] == null || item["Weight"].ToString() == null ? "" : item["Weight"].ToString()
                        }
                    );
                    index++;
                }

                ProductSpecialRequirementList = new ObservableCollection<TextListM>(resultData);
            }
            else if (Insp.ServiceTypeId == (int)EnumServiceType.FAS)
            {
                IList<DataColumn> columns = new List<DataColumn>();
                columns.Add(new DataColumn("Text", typeof(string)));
                DataTable dt = XmlHelper.GetDataTable("Root/SpecialOtherComments", columns);

                List<TextListM> resultData = new List<TextListM>();
                int index = 1;
                foreach (DataRow item in dt.Rows)
                {
                    // Same numbering and empty-string rule as the FA/SA branch, applied to the
                    // single Text column.
                    resultData.Add(
                        new TextListM
                        {
                            Id = index.ToString(),
                            Text = item["Text"] == DBNull.Value || item["Text"] == null || item["Text"].ToString() == null ? "" : item["Text"].ToString()
                        }
                    );
                    index++;
                }

                ProductSpecialRequirementList = new ObservableCollection<TextListM>(resultData);
                #endregion
            }
        }

        /// <summary>
        /// Runs the flag updates inside Task.Run, so the property change notifications are raised
        /// off the calling thread.
        /// </summary>
        protected override async Task AfterLoadDetails()
        {
            await Task.Run(() =>
            {
                // Non-audit inspections leave both flags unchanged.
                if (IsAudit)
                {
                    // For an audit, FA shows the name whatever IsSedex is, SA without IsSedex
                    // shows it, and SA with IsSedex leaves it unchanged.
                    if (Insp.ServiceTypeId != (int)EnumServiceType.SA || !IsSedex)
                        HasProductAuditName = true;

                    HasProductAuditFamily = true;
                }
            });
        }
    }
}
