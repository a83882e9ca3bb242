/*
 * Serves as the base for one collapsible, reorderable inspection section. The constructor builds
 * the bindable commands and copies the config into properties. CreateAsync runs Init, which calls
 * the subclass hooks BeforeLoadDetails, LoadDetails and AfterLoadDetails in that order on the
 * inspection payload. The drag commands work through the shared Container list: one segment flags
 * itself as dragged, and the segment it is dropped on reorders the list. Expanding or collapsing
 * raises OnExpandedChanged through the object's own PropertyChanged handler, and Dispose detaches
 * that handler and disposes the cancellation source.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyleVia.PortalApp.Core.Models.Entities;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;

namespace CyleVia.PortalApp.Core.Services
{
    public abstract partial class InspectionSegmentService : ObservableObject, IInspectionSegmentService, IDraggableItem, IDisposable, IExpandableInspectionSegment
    {
        #region 构造

        /// <summary>
        /// One instance is created in the constructor and exposed to subclasses; Dispose disposes
        /// it, so its token cannot be used after that.
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource { get; private set; }
        public InspectionSegmentService(InspectionSegmentServiceConfig config)
        {
            #region 普通command
            // Each of these commands forwards to a virtual action, so a derived segment changes
            // behaviour by overriding the action rather than rebinding the command.
            Submit = new Command(SubmitAction);
            SubmitAsync = new AsyncRelayCommand<object>(SubmitActionAsync);
            AfterSubmit = new Command(AfterSubmitAction);
            CreateAsync = new AsyncRelayCommand(CreateActionAsync);
            Create = new Command(CreateAction);
            Remove = new Command(RemoveAction);
            GoToState = new Command(GoToStateAction);
            #endregion

            #region 拖拽command
            // Drag handlers are not virtual; they rely on the IsBeingDragged flags of every
            // segment in Container.
            Dragged = new Command(OnDragged);
            DraggedOver = new Command(OnDraggedOver);
            DragLeave = new Command(OnDragLeave);
            Dropped = new Command(i => OnDropped(i));
            #endregion

            CancellationTokenSource = new CancellationTokenSource();


            #region OnExpandedChanged
            // Every segment starts in the Config state whatever the payload holds; only GoToState
            // changes it later.
            InspectionSegment = config.InspectionSegment;
            InspectionSegmentState = InspectionSegmentState.Config;
            IsSedex = config.IsSedex;
            IsAudit = config.IsAudit;
            XmlHelper = config.XmlHelper;

            // Listening to its own PropertyChanged turns the generated IsExpanded setter into the
            // OnExpandedChanged event; Dispose removes this handler.
            this.PropertyChanged += InspectionSegmentService_PropertyChanged;
            #endregion
        }

        /// <summary>
        /// If the segment or its payload is null, only Title is set and no hook runs. Otherwise an
        /// exception from any hook skips the remaining hooks. It is reported with the inspection
        /// id, attached only when the id parses as a GUID, and shown as an alert on the main thread
        /// instead of reaching the caller.
        /// </summary>
        protected virtual async Task Init()
        {
            Title = InspectionSegment?.Title;

            if (InspectionSegment?.Payload == null)
            {
                return;
            }


            try
            {
                await this.BeforeLoadDetails();
                await LoadDetails();
                await AfterLoadDetails();
            }
            catch (Exception ex)
            {
                var id = Insp?.InspectionId.ToString();
                TextHelper.SendSentryException(ex, $@"{(ValidataionHelper.IsGuid(id) ? $"id={id}" : "")}");

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Shell.Current.DisplayAlert("", $"Failed to obtain '{Title}' module.", "ok");
                });
            }
        }

        protected virtual async Task BeforeLoadDetails() { }
        protected virtual async Task AfterLoadDetails() { }

        /// <summary>
        /// Every subclass must implement this hook; it runs between the before and after hooks, and
        /// only when a payload exists.
        /// </summary>
        protected abstract Task LoadDetails();

        public virtual Task LoadAllLog() => Task.CompletedTask;

        /// <summary>
        /// The defaults do nothing; the ref parameters let an override replace the assembled object
        /// or change the validity flag in place.
        /// </summary>
        public virtual void Assembling(ref object obj) { }
        public virtual void Validate(ref bool isValid) { }

        public event EventHandler<ExpandedChangedEventArgs> OnExpandedChanged;

        [ObservableProperty] bool _isExpanded = true;

        [ObservableProperty] bool _isShow = true;

        protected void InspectionSegmentService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsExpanded))
            {
                OnExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(IsExpanded));
            }
        }
        #endregion

        #region Command 普通Command
        /// <summary>
        /// Any argument that is not an InspectionSegmentState is ignored and leaves the state
        /// unchanged.
        /// </summary>
        public virtual void GoToStateAction(object obj)
        {
            if (obj is InspectionSegmentState state)
            {
                this.InspectionSegmentState = state;
            }

            return;
        }
        #endregion

        #region Command 拖拽Command
        [ObservableProperty] bool _isBeingDragged = false;
        [ObservableProperty] bool _isBeingDraggedOver = false;

        #region  called on settion dragging

        /// <summary>
        /// Marks this segment as the drag source; other segments find it later by searching
        /// Container for IsBeingDragged.
        /// </summary>
        protected void OnDragged(object item)
        {
            IsBeingDragged = true;
            DraggedItem = item;
        }
        /// <summary>
        /// This is ignored on the source segment itself and for a null item. On any other segment
        /// it turns on the drop highlight and copies the source's DraggedItem as the placeholder.
        /// First requires a flagged source segment to exist in Container.
        /// </summary>
        protected void OnDraggedOver(object item)
        {
            if (IsBeingDragged || item == null)
            {
                return;
            }

            IsBeingDraggedOver = true;

            var currentDraggedSegment =
                Container.InspectionSegments.First(i => i.IsBeingDragged == true);

            if (currentDraggedSegment.DraggedItem != null)
            {
                DropPlaceHolderItem = currentDraggedSegment.DraggedItem;
            }
        }

        public object? DraggedItem
        {
            get => _draggedItem;
            set
            {
                _draggedItem = value;
                OnPropertyChanged(nameof(DraggedItem));
            }
        }
        private object? _draggedItem;


        public object? DropPlaceHolderItem
        {
            get => _dropPlaceHolderItem;
            set
            {
                _dropPlaceHolderItem = value;
                OnPropertyChanged(nameof(DropPlaceHolderItem));
            }
        }
        private object? _dropPlaceHolderItem;


        protected void OnDragLeave(object item)
        {
            IsBeingDraggedOver = false;
        }
        /// <summary>
        /// When dropped on the source itself, or when no source is flagged, only this segment's
        /// flags and item are reset.
        /// </summary>
        protected void OnDropped(object item)
        {
            //最后，如果带拖拽的部分不是自己，实现自己的下移效果就好了。
            var draggedSegment = this.Container.InspectionSegments.FirstOrDefault(i => i.IsBeingDragged == true);

            //被拖拽的对象、容器等都不存在，不向下运行。
            if (draggedSegment == null || draggedSegment == this)
            {
                // Dropped back onto itself: the drag is over without a move.
                IsBeingDragged = IsBeingDraggedOver = false;
                DraggedItem = null;
                return;
            }

            // The source is removed first, so this segment's index comes from the shortened list.
            // For example, in [A,B,C,D], dropping D on B removes D to give [A,B,C]; B is at 1, so
            // the result is [A,D,B,C]. Dropping A on C gives [B,C,D] with C at 1, so the result is
            // [B,A,C,D]. The source always lands just above the target.
            this.Container.InspectionSegments.Remove(draggedSegment);
            var currentIndex = this.Container.InspectionSegments.IndexOf(this);
            this.Container.InspectionSegments.Insert(currentIndex, draggedSegment);

            // Clearing the source's flag stops later DraggedOver and Dropped calls from finding
            // it.
            draggedSegment.IsBeingDragged = false;
            IsBeingDraggedOver = false;
            DraggedItem = null;
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns the current time's ticks in a fixed UTC+8 zone, paired with the MD5 hash of
        /// those ticks followed by the constant k.
        /// </summary>
        protected (long, string) GetGuestBookingSign()
        {
            var k = "GUEST_BOOKING_SIGN_KEY";

            // +8 zone
            TimeZoneInfo customZone = TimeZoneInfo.CreateCustomTimeZone("V-Trust-Service-Time", TimeSpan.FromHours(8), null, null);

            DateTime serviceTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, customZone);

            // The TimeSpan is built from the DateTime's ticks, so the count starts at DateTime's
            // minimum value and not at the Unix epoch, in the +8 zone's wall-clock time.
            TimeSpan time = new TimeSpan(serviceTime.Ticks);

            long ticks = time.Ticks;

            // The hashed string is the decimal tick count followed directly by k, with no
            // separator.
            var sign = PortalApp.Helpers.EncryptHelper.Md5Hash(ticks + k);


            return (ticks, sign);
        }

        /// <summary>
        /// Removal is delegated to the container's RemoveSegment command with this segment as its
        /// argument; if Container is not the writable container type, nothing happens.
        /// </summary>
        public virtual async void RemoveAction(object obj)
        {
            if (Container is IInspectionSegmentServiceContainer conatiner)
            {
                conatiner.RemoveSegment.Execute(this);
            }

        }


        #region command 创建service Command
        public virtual void CreateAction(object obj)
        {
        }

        public virtual async Task CreateActionAsync()
        {
            await Init();
        }

        /// <summary>
        /// The whole check runs on the main thread. A Granted status returns true without
        /// prompting, and Denied on iOS returns false at once. Any other status requests the
        /// permission and returns whether the result is Granted.
        /// </summary>
        public static async Task<bool> CheckPermissionIsGrantedAsync<TPermission>(
            string explain = "此功能需要相应的权限，请在设置中开启权限")
            where TPermission : Permissions.BasePermission, new()
        {
            return await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                PermissionStatus permissionStatus = await Permissions.CheckStatusAsync<TPermission>();

                if (permissionStatus == PermissionStatus.Granted)
                {
                    return true;
                }

                //IOS权限拒绝后就无法通过代码申请权限，需要进入设置打开
                //https://learn.microsoft.com/zh-cn/xamarin/essentials/permissions?tabs=macos
                if (permissionStatus == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    return false;
                }

                Permissions.ShouldShowRationale<TPermission>();


                var p = await Permissions.RequestAsync<TPermission>();

                return p == PermissionStatus.Granted;
            });
        }

        #endregion

        #region intf Implementation
        /// <summary>
        /// Holds the sibling segments that the drag handlers search and reorder; it is set from
        /// outside, not by the constructor.
        /// </summary>
        public IReadOnlyInspectionSegmentServiceContainer Container { set; get; }

        public IInspectionSegment InspectionSegment
        {
            get => inspectionSegment;
            set
            {
                inspectionSegment = value;
                OnPropertyChanged(nameof(InspectionSegment));
            }
        }
        protected IInspectionSegment inspectionSegment;

        public InspectionSegmentState InspectionSegmentState
        {
            get => _inspectionSegmentState;
            set
            {
                _inspectionSegmentState = value;
                OnPropertyChanged(nameof(InspectionSegmentState));
            }
        }

        private InspectionSegmentState _inspectionSegmentState;


        public virtual void SubmitAction(object obj)
        {

        }
        public virtual async Task SubmitActionAsync(object obj)
        {

        }
        public virtual void AfterSubmitAction(object obj)
        {

        }
        #endregion

        public virtual void Dispose()
        {
            this.CancellationTokenSource.Dispose();
            this.PropertyChanged -= InspectionSegmentService_PropertyChanged;
        }

        /// <summary>
        /// Insp is null when the segment or its payload is null; Id and IsReInspection dereference
        /// it directly, so they need a payload.
        /// </summary>
        public Inspection Insp => InspectionSegment?.Payload;
        public string Id => Insp.InspectionId.ToString();
        public bool IsReInspection => Insp.InspectionType == 2;


        #region Command
        public Command Submit { set; get; }
        public AsyncRelayCommand<object> SubmitAsync { set; get; }
        public Command AfterSubmit { set; get; }
        public Command Create { set; get; }
        public AsyncRelayCommand CreateAsync { set; get; }
        public Command Remove { set; get; }
        public Command GoToState { set; get; }
        public Command Dragged { set; get; }
        public Command DraggedOver { set; get; }
        public Command DragLeave { set; get; }
        public Command Dropped { set; get; }
        #endregion


        #region ObservableProperty
        [ObservableProperty] string _title;
        [ObservableProperty] bool _isSedex;
        [ObservableProperty] bool _isAudit;
        [ObservableProperty] CyleVia.Portal.Common.XmlHelper _xmlHelper;
        [ObservableProperty] bool _isCreatingReInspection = false;

        #endregion
    }
}
