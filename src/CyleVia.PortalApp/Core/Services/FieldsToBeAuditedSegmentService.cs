/*
 * Builds the list of audit areas for an inspection and copies the chosen areas into a booking
 * input. LoadDetails reads the inspection XML through XmlHelper. Depending on the service type, it
 * fills the factory-audit (FA) list, fills the SA8000 list, or, for Sedex inspections, selects a
 * SMETA pillar guideline. The class subscribes to its own PropertyChanged, so selecting a
 * guideline rebuilds the SMETA item list and the pillar flags. The Sedex lookup depends on
 * FieSmetaGuidelineList, which BeforeLoadDetails fills. Assembling then writes the SMETA ids,
 * pillar, Other text and the FA or SA list into a SetBookingInput.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class FieldsToBeAuditedSegmentService : InspectionSegmentService
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public FieldsToBeAuditedSegmentService(INavigationService navigationService,
            IServiceProvider serviceProvider,
            InspectionSegmentServiceConfig config) : base(config)
        {
            // The handler is attached to this object's own events, so the setters generated for
            // CurrentSmetaGuideline and FaAuditFieldList drive the updates below. Dispose detaches
            // the same handler.
            this.PropertyChanged += FieldsToBeAuditedSegmentService_PropertyChanged;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Although declared async void, this handler awaits nothing, so it runs synchronously
        /// inside whichever setter raised the event.
        /// </summary>
        private async void FieldsToBeAuditedSegmentService_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CurrentSmetaGuideline))
            {
                // Runs for every change of the selection, including a change to null. A null id
                // takes the non-"2pillar" branch of InitFieSmetaGuidelineItemList and yields the
                // extensive-environment and business-ethics items.
                InitFieSmetaGuidelineItemList(CurrentSmetaGuideline?.Id);
                // Only these two exact ids are matched. A null or other id leaves PillarText and
                // the three flags as they were. "2pillar" sets only the simplified flag true;
                // "4pillar" sets the extensive and business-ethics flags true and simplified
                // false.
                switch (CurrentSmetaGuideline?.Id)
                {
                    case "2pillar":
                        PillarText = "2-Pillar";
                        HasEnvironmentSimplified = true;
                        HasEnvironmentExtensive = false;
                        HasBusinessEthics = false;
                        break;
                    case "4pillar":
                        PillarText = "4-Pillar";
                        HasEnvironmentExtensive = true;
                        HasEnvironmentSimplified = false;
                        HasBusinessEthics = true;
                        break;
                }
            }
            else if (e.PropertyName == nameof(FaAuditFieldList))
            {
                // GroupedFaAuditFieldList has no backing field and is computed on each read, so
                // its change has to be announced here whenever the FA list is replaced.
                OnPropertyChanged(nameof(GroupedFaAuditFieldList));
            }
        }

        /// <summary>
        /// Fills the two pillar choices on a thread-pool thread; the Sedex branch of LoadDetails
        /// looks its pillar up in this list.
        /// </summary>
        protected override async Task BeforeLoadDetails()
        {
            await Task.Run(() =>
            {
                InitFieSmetaGuidelineList();
            });
        }

        /// <summary>
        /// All parsing runs on a thread-pool thread. Only the FA and SA service types are handled;
        /// any other type leaves every list and flag untouched.
        /// </summary>
        protected override async Task LoadDetails()
        {
            await Task.Run(() =>
            {
                if (Insp.ServiceTypeId == (int)EnumServiceType.FA)
                {
                    List<AuditFieldItem> lstFieldItem = new List<AuditFieldItem>();
                    // Set before any node is checked, so the FA flag is true even when no weights
                    // are found below.
                    HasFaFieldsToBeAudited = true;

                   

                    // The three sources are tried in order and only the first that applies is
                    // used. If the older FactoryAuditFields node exists but yields no rows, the
                    // list stays empty rather than falling back to the V2 node or the defaults.
                    if (XmlHelper.ExistsNode("Root/FactoryAuditFields"))
                    {
                        // A value column and a weight column are declared for each area, but only
                        // the weight columns are read below.
                        IList<DataColumn> columns = [
                                    new DataColumn("Profile", typeof(string)),
                            new DataColumn("ProfileWeight", typeof(string)),
                            new DataColumn("HR", typeof(string)),
                            new DataColumn("HRWeight", typeof(string)),
                            new DataColumn("ForeignTradeCapacity", typeof(string)),
                            new DataColumn("ForeignTradeCapacityWeight", typeof(string)),
                            new DataColumn("ProductionProcess", typeof(string)),
                            new DataColumn("ProductionProcessWeight", typeof(string)),
                            new DataColumn("ProductionCapacity", typeof(string)),
                            new DataColumn("ProductionCapacityWeight", typeof(string)),
                            new DataColumn("QC", typeof(string)),
                            new DataColumn("QCWeight", typeof(string)),
                            new DataColumn("RD", typeof(string)),
                            new DataColumn("RDWeight", typeof(string)),
                            new DataColumn("SocialAccountability", typeof(string)),
                            new DataColumn("SocialAccountabilityWeight", typeof(string)),
                            new DataColumn("Procurement", typeof(string)),
                            new DataColumn("ProcurementWeight", typeof(string)),
                            new DataColumn("SamplingCapability", typeof(string)),
                            new DataColumn("SamplingCapabilityWeight", typeof(string)),
                            new DataColumn("Hygiene", typeof(string)),
                            new DataColumn("HygieneWeight", typeof(string)),
                            new DataColumn("Environment", typeof(string)),
                            new DataColumn("EnvironmentWeight", typeof(string)),
                            new DataColumn("RoHS", typeof(string)),
                            new DataColumn("RoHSWeight", typeof(string)),
                            ];
                        var faTable = XmlHelper.GetDataTable("Root/FactoryAuditFields", columns);
                        if (faTable != null && faTable.Rows.Count > 0)
                        {
                            // Only the first row is read; any further rows are ignored.
                            DataRow faRow = faTable.Rows[0];
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Factory Profile", Weight = faRow["ProfileWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Human Resource", Weight = faRow["HRWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Product and Marketing Capacity", Weight = faRow["ForeignTradeCapacityWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Production Process", Weight = faRow["ProductionProcessWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Production Capability", Weight = faRow["ProductionCapacityWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Quality Control", Weight = faRow["QCWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "R & D", Weight = faRow["RDWeight"].ToString() });
                            // These six areas are hidden and have no description, but they stay in
                            // the list with their weights, so they still go out through
                            // SetBookingAuditFieldInput. In this format 7 of the 13 items are
                            // visible.
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["SocialAccountabilityWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["ProcurementWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["SamplingCapabilityWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["HygieneWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["EnvironmentWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = false, Description = "", Weight = faRow["RoHSWeight"].ToString() });
                        }

                    }
                    else if (XmlHelper.ExistsNode("Root/FactoryAuditNewFieldsV2"))
                    {
                        // The V2 node has ten weight columns, one for each area except C1.
                        IList<DataColumn> columns = [
                            new DataColumn("LegalValidityWeight", typeof(string)),
                            new DataColumn("HumanResourceWeight", typeof(string)),
                            new DataColumn("BasInfoWeight", typeof(string)),
                            new DataColumn("ManProcessWeight", typeof(string)),
                            new DataColumn("ProductionWeight", typeof(string)),
                            new DataColumn("QualityControlWeight", typeof(string)),
                            new DataColumn("ResearchDevWeight", typeof(string)),
                            new DataColumn("MatWarManWeight", typeof(string)),
                            new DataColumn("OrderProReviewWeight", typeof(string)),
                            new DataColumn("RiskAnalysisWeight", typeof(string))
                            ];
                        var faTable = XmlHelper.GetDataTable("Root/FactoryAuditNewFieldsV2", columns);
                        if (faTable != null && faTable.Rows.Count > 0)
                        {
                            DataRow faRow = faTable.Rows[0];
                            // Each item carries a Group, so GroupedFaAuditFieldList splits the
                            // eleven rows into sections A to D in first-seen order, with three,
                            // five, two and one rows.
                            lstFieldItem.Add(new AuditFieldItem() { Description = "A1.Legal Validity", Weight = faRow["LegalValidityWeight"].ToString(), Group = "A.Factory Profile" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "A2.Human Resource", Weight = faRow["HumanResourceWeight"].ToString(), Group = "A.Factory Profile" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "A3.Basic Information", Weight = faRow["BasInfoWeight"].ToString(), Group = "A.Factory Profile" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "B1.Manufacturing Process", Weight = faRow["ManProcessWeight"].ToString(), Group = "B.Onsite Audit" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "B2.Production", Weight = faRow["ProductionWeight"].ToString(), Group = "B.Onsite Audit" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "B3.Quality Control", Weight = faRow["QualityControlWeight"].ToString(), Group = "B.Onsite Audit" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "B4.Research & Development", Weight = faRow["ResearchDevWeight"].ToString(), Group = "B.Onsite Audit" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "B5.Material & Warehouse Management", Weight = faRow["MatWarManWeight"].ToString(), Group = "B.Onsite Audit" });
                            // C1 has no column in the V2 node, so its weight is fixed at "10"
                            // rather than read.
                            lstFieldItem.Add(new AuditFieldItem() { Description = "C1.Client’s Special Requirement", Weight = "10", Group = "C.Client’s Requirement" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "C2.Order & Product Review", Weight = faRow["OrderProReviewWeight"].ToString(), Group = "C.Client’s Requirement" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "D1. Risk Analysis", Weight = faRow["RiskAnalysisWeight"].ToString(), Group = "D.Information from External Sources" });
                   
                        }
                    }
                    else
                    {
                        // With neither node present, the same eleven grouped areas are used, each
                        // weighted "10", for a total of 110.
                        lstFieldItem.Add(new AuditFieldItem() { Description = "A1.Legal Validity", Weight = "10", Group = "A.Factory Profile" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "A2.Human Resource", Weight = "10", Group = "A.Factory Profile" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "A3.Basic Information", Weight = "10", Group = "A.Factory Profile" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "B1.Manufacturing Process", Weight = "10", Group = "B.Onsite Audit" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "B2.Production", Weight = "10", Group = "B.Onsite Audit" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "B3.Quality Control", Weight = "10", Group = "B.Onsite Audit" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "B4.Research & Development", Weight = "10", Group = "B.Onsite Audit" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "B5.Material & Warehouse Management", Weight = "10", Group = "B.Onsite Audit" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "C1.Client’s Special Requirement", Weight = "10", Group = "C.Client’s Requirement" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "C2.Order & Product Review", Weight = "10", Group = "C.Client’s Requirement" });
                        lstFieldItem.Add(new AuditFieldItem() { Description = "D1. Risk Analysis", Weight = "10", Group = "D.Information from External Sources" });
                    }
                    // Assigning through the generated property raises PropertyChanged, and the
                    // handler then announces GroupedFaAuditFieldList.
                    FaAuditFieldList = new ObservableCollection<AuditFieldItem>(lstFieldItem);
                }
                else if (Insp.ServiceTypeId == (int)EnumServiceType.SA) // SMETA/SA8000
                {
                    // No fallback to an empty string is applied here, unlike the two pillar reads
                    // below, so whatever GetNodeValue returns is passed on as is.
                    string smetaOther = XmlHelper.GetNodeValue("Root/Smeta/Other");
                    // This is set before either path, so Assembling always has the "Other" text to
                    // write and the SMETA item list below is rebuilt with it.
                    SmetaOther = smetaOther;
                    // IsSedex chooses between the SA8000 weighted list and the SMETA guideline
                    // selection. The two paths fill different properties, and only one of
                    // HasSaFieldsToBeAudited and HasSmetaFieldsToBeAudited is set.
                    if (!IsSedex)
                    {
                        List<AuditFieldItem> lstFieldItem = new List<AuditFieldItem>();
                        HasSaFieldsToBeAudited = true;
                        var pillar = XmlHelper.GetNodeValue("Root/Sa8000/Pillar") ?? "";
                        // The comparison ignores case, so "4Pillar" also counts. Any other value,
                        // including empty, shows "Standard (2-Pillar)". The checks below compare
                        // against the exact text "4-Pillar".
                        PillarText = pillar.Equals("4pillar", StringComparison.OrdinalIgnoreCase) ? "4-Pillar" : "Standard (2-Pillar)";
                        // The column names read below must exist in the table that
                        // ParseSa8000FieldsOfSA returns; a missing column makes the DataRow
                        // indexer throw.
                        var saTable = InspectionHelper.ParseSa8000FieldsOfSA(XmlHelper);
                        if (saTable != null && saTable.Rows.Count > 0)
                        {
                            DataRow saRow = saTable.Rows[0];
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Factory Profile", Weight = saRow["ProfileWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Child Labor & Young Labor", Weight = saRow["ChildLaborWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Forced Labor & Disciplinary Practices", Weight = saRow["ForcedLaborWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Health & Safety", Weight = saRow["HealthAndSafetyWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Discrimination", Weight = saRow["DiscriminationWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Freedom of Association & Right to Collective Bargaining", Weight = saRow["FreedomAndRightsWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Working Hours", Weight = saRow["WorkingHoursWeight"].ToString() });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Remuneration", Weight = saRow["RemunerationWeight"].ToString() });
                            // Uses the PillarText computed just above, so this row's label follows
                            // the pillar while its weight column stays the same.
                            lstFieldItem.Add(new AuditFieldItem() { Description = PillarText == "4-Pillar" ? "Environment (extensive)" : "Environment (simplified)", Weight = saRow["EnvironmentalWeight"].ToString() });
                            // Business Ethics is always in the list, so its weight is always sent,
                            // but the row is shown only for "4-Pillar".
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = PillarText == "4-Pillar", Description = "Business Ethics", Weight = saRow["BusinessEthicWeight"].ToString() });
                            // This hidden last row carries the table's Pillar value in its Weight
                            // field, so the SA8000 pillar goes out with the audit field list.
                            lstFieldItem.Add(new AuditFieldItem() { Description = "", Weight = saRow["Pillar"].ToString(), IsShow = false });
                            
                        }
                        else
                        {
                            // Defaults used when no SA8000 row is found: the nine labelled weights
                            // add up to 90 (10 + 5×12 + 7 + 6 + 7). Business Ethics and the hidden
                            // pillar row start empty.
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Factory Profile", Weight = "10" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Child Labor & Young Labor", Weight = "12" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Forced Labor & Disciplinary Practices", Weight = "12" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Health & Safety", Weight = "12" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Discrimination", Weight = "7" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Freedom of Association & Right to Collective Bargaining", Weight = "6" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Working Hours", Weight = "12" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "Remuneration", Weight = "12" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = PillarText == "4-Pillar" ? "Environment (extensive)" : "Environment (simplified)", Weight = "7" });
                            lstFieldItem.Add(new AuditFieldItem() { IsShow = PillarText == "4-Pillar", Description = "Business Ethics", Weight = "" });
                            lstFieldItem.Add(new AuditFieldItem() { Description = "", Weight = "", IsShow = false });
                        }
                        SaAuditFieldList = new ObservableCollection<AuditFieldItem>(lstFieldItem);
                    }
                    else
                    {
                        HasSmetaFieldsToBeAudited = true;
                        string pillar = XmlHelper.GetNodeValue("Root/Smeta/Pillar") ?? "";
                        // Lower-casing before the split makes "Other" or "OTHER" match, but
                        // entries are not trimmed, so " other" would not. A missing node gives a
                        // single empty entry.
                        string[] fields = (XmlHelper.GetNodeValue("Root/Smeta/Fields") ?? "").ToLower().Split(',');
                        // This fills only the separate SmetaFieldOther title and text. Whether an
                        // "other" id joins the guideline items depends on SmetaOther being
                        // non-blank, not on this list.
                        if (fields.Contains("other"))
                        {
                            SmetaFieldOtherTitle = "Other";
                            SmetaFieldOther = smetaOther;
                        }
                        // A missing or empty pillar falls back to the 2-pillar guideline.
                        if (string.IsNullOrEmpty(pillar))
                        {
                            pillar = "2pillar";
                        }
                        // The lookup needs an exact, case-sensitive id match. An unknown id gives
                        // null. Assigning a new value raises PropertyChanged, and the handler
                        // rebuilds the item list, which reads the SmetaOther set above.
                        CurrentSmetaGuideline = FieSmetaGuidelineList.FirstOrDefault(c => c.Id == pillar);
                    }
                }
            });
        }

        /// <summary>
        /// Copies this segment's state into the object being assembled. An object that is not a
        /// SetBookingInput is left unchanged, and obj itself is never reassigned.
        /// </summary>
        public override void Assembling(ref object obj)
        {
            // Stays empty for non-Sedex inspections, so they send an empty Smeta string.
            string smeta = "";
            if (IsSedex)
            {
                // Takes the ids of the current guideline items in list order and joins them with
                // ",". For example, "2pillar" without Other text gives 14 ids ending in
                // environmentShorten, while "4pillar" with Other text gives 16 ids ending in
                // other.
                smeta = TextHelper.ListToString(FieSmetaGuidelineItemList.Select(s => s.Id).ToList(), ",");
            }
            if (obj is SetBookingInput bookingInput)
            {
                bookingInput.Smeta = smeta;
                // The pillar is sent only for Sedex inspections, as an empty string when no
                // guideline is selected. The SA8000 pillar travels in the hidden row of the audit
                // field list instead.
                bookingInput.Pillar = IsSedex ? (CurrentSmetaGuideline?.Id ?? "") : "";
                // Sent regardless of IsSedex or service type.
                bookingInput.SmetaOther = SmetaOther;
                bookingInput.AuditFieldList = SetBookingAuditFieldInput();
            }
        }

        /// <summary>
        /// Returns a new List holding the same item objects: for FA, or for SA when not Sedex.
        /// Sedex and all other service types get null, and a list that was never loaded also gives
        /// null through the ?. operator.
        /// </summary>
        private List<AuditFieldItem>? SetBookingAuditFieldInput()
        {
            if (Insp.ServiceTypeId == (int)EnumServiceType.FA)
            {
                return FaAuditFieldList?.ToList();
            }
            if (Insp.ServiceTypeId == (int)EnumServiceType.SA && !IsSedex)
            {
                return SaAuditFieldList?.ToList();
            }
            return null;
        }

        /// <summary>
        /// Both lists are replaced as whole collections rather than edited in place, and the
        /// generated setters raise PropertyChanged only when a different collection is assigned.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<AuditFieldItem> _faAuditFieldList;
        [ObservableProperty]
        private ObservableCollection<AuditFieldItem>? _saAuditFieldList;

        [ObservableProperty]
        private bool _hasFaFieldsToBeAudited;

        [ObservableProperty]
        private bool _hasSaFieldsToBeAudited;

        [ObservableProperty]
        private bool _hasSmetaFieldsToBeAudited;

        /// <summary>
        /// Set in two places: the SA8000 branch of LoadDetails writes "4-Pillar" or "Standard
        /// (2-Pillar)", and the guideline handler writes "2-Pillar" or "4-Pillar".
        /// </summary>
        [ObservableProperty]
        private string _pillarText;

        /// <summary>
        /// This flag, HasEnvironmentExtensive and HasBusinessEthics are set only by the guideline
        /// handler, so they follow the SMETA pillar, not the SA8000 one.
        /// </summary>
        [ObservableProperty]
        private bool _hasEnvironmentSimplified;

        [ObservableProperty]
        private bool _hasEnvironmentExtensive;

        /// <summary>
        /// Title and text are set only when the SMETA fields list contains "other"; otherwise they
        /// keep their previous values.
        /// </summary>
        [ObservableProperty]
        private string _smetaFieldOtherTitle;

        [ObservableProperty]
        private string _smetaFieldOther;

        /// <summary>
        /// The ids of these choices are the exact strings that the handler's switch and
        /// InitFieSmetaGuidelineItemList compare against.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _fieSmetaGuidelineList;

        /// <summary>
        /// Rebuilt each time CurrentSmetaGuideline changes; Assembling joins its ids into the Smeta
        /// string.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<GuidelineItemM> _fieSmetaGuidelineItemList;

        /// <summary>
        /// Setting this runs the handler. It is null-checked there because the lookup in
        /// LoadDetails returns null for an unknown pillar id.
        /// </summary>
        [ObservableProperty]
        private SearchItemM _currentSmetaGuideline;

        /// <summary>
        /// Starts as an empty string; for SA inspections, LoadDetails overwrites it with the XML
        /// value before any guideline is selected.
        /// </summary>
        [ObservableProperty]
        private string _smetaOther = "";


        [ObservableProperty]
        private bool _hasBusinessEthics;

        /// <summary>
        /// Builds a new collection on each call, so repeated loads replace the choices rather than
        /// adding to them.
        /// </summary>
        private void InitFieSmetaGuidelineList()
        {
            List<SearchItemM> fieSmetaGuidelineList = new List<SearchItemM>
            {
                 new SearchItemM(){ Id = "2pillar", Value = "2-Pillar" },
                 new SearchItemM(){ Id = "4pillar", Value = "4-Pillar" },
            };
            FieSmetaGuidelineList = new ObservableCollection<SearchItemM>(fieSmetaGuidelineList);
        }
        /// <summary>
        /// Builds the SMETA items for a pillar id: thirteen common areas, then the environment rows
        /// for the pillar, then an optional Other row.
        /// </summary>
        private void InitFieSmetaGuidelineItemList(string pillar)
        {
            List<GuidelineItemM> fieSmetaGuidelineItemList = new List<GuidelineItemM>();
            // SortIndex counts up from 0 in insertion order, so the last item's index is the list
            // length minus one, for example 13 for the 14 items of "2pillar".
            int sortIndex = 0;
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "universalRights", Value = "Universal Rights covering UNGP", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "management", Value = "Management Systems and Code Implementation", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "employmentFreelyChosen", Value = "Freely Chosen Employment", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "freedomOfAssociation", Value = "Freedom of Association", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "SafetyHygiene", Value = "Safety and Hygiene", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "childLabour", Value = "Child Labour", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "wagesBenefits", Value = "Wages & Benefits", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "workingHours", Value = "Working Hours", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "discrimination", Value = "Discrimination", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "regularEmployment", Value = "Regular Employment", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "subContracting", Value = "Sub-Contracting and Homeworking", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "harsh", Value = "Harsh or inhumane Treatment", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "entitlementToWork", Value = "Entitlement to Work", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            // Only the exact id "2pillar" gives the simplified environment; "4pillar", null or any
            // other value gets the extensive environment plus Business Ethics.
            if (pillar == "2pillar")
            {
                fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "environmentShorten", Value = "Environment (simplified)", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            }
            else
            {
                fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "environment", Value = "Environment (extensive)", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
                fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "businessEthics", Value = "Business Ethics", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            }

            // Reads SmetaOther as it is at call time, so the Other row appears only if SmetaOther
            // was set before the guideline changed. Whitespace-only text adds nothing, while
            // "Water" adds a row "Other: Water" with id "other".
            if (!string.IsNullOrWhiteSpace(SmetaOther))
            {
                fieSmetaGuidelineItemList.Add(new GuidelineItemM() { Id = "other", Value = $"Other: {SmetaOther}", Decorations = TextDecorations.None, SortIndex = sortIndex++ });
            }

            // Replaced as a new collection so the generated setter raises PropertyChanged.
            FieSmetaGuidelineItemList = new ObservableCollection<GuidelineItemM>(fieSmetaGuidelineItemList);
        }
        public Command PopupSelVendor { get; set; }
        private bool _popupLoading;
        /// <summary>
        /// The setter raises PropertyChanged every time, even when the value has not changed.
        /// </summary>
        public bool PopupLoading
        {
            get => _popupLoading;
            set { _popupLoading = value; OnPropertyChanged("PopupLoading"); }
        }
        /// <summary>
        /// Detaches the handler added in the constructor, after the base class has disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.PropertyChanged -= FieldsToBeAuditedSegmentService_PropertyChanged;
        }
        /// <summary>
        /// Recomputed on every read. Items are grouped by Group, with groups in the order their key
        /// first appears. The V2 or default FA list yields four groups, while the older format sets
        /// no Group, so all of its items share one key.
        /// </summary>
        public List<IGrouping<string, AuditFieldItem>>? GroupedFaAuditFieldList => FaAuditFieldList?.GroupBy(c=>c.Group)?.ToList();
    }
}
