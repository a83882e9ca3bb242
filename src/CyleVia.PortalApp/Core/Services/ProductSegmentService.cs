/*
 * Manages the product section of an inspection form: product name and category, a list of
 * special-requirement texts, and product attachments that can be uploaded, downloaded and deleted.
 * LoadDetails fills the attachment list from the inspection service. Picked files are sent to
 * object storage in 100 KB parts and then registered against the inspection. The upload loop,
 * RemoveBookingProAttach and UploadProAttach share uploadIdList, so removing an attachment while
 * it uploads stops its remaining parts. Assembling copies the edited values into a
 * SetBookingInput. SubmitActionAsync registers attachments still marked NotSave before handing
 * over to the base submit.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AliyunOssSdk;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.Core.Services;

/// <summary>
/// ProductSegmentService
/// </summary>
public partial class ProductSegmentService : InspectionSegmentService, IPopupContainerViewModelBase
{
    /// <summary>
    /// EditTextView
    /// </summary>
    protected EditTextView editTextView;

    /// <summary>
    /// INavigationService
    /// </summary>
    protected readonly INavigationService navigationService;

    /// <summary>
    /// IServiceProvider
    /// </summary>
    protected readonly IServiceProvider serviceProvider;

    /// <summary>
    /// IInspectionService
    /// </summary>
    protected readonly IInspectionService _inspService;

    /// <summary>
    /// SaveService
    /// </summary>
    protected readonly SaveService _saveService;

    /// <summary>
    /// ISysService
    /// </summary>
    protected readonly ISysService _isysService;

    /// <summary>
    /// AppSetting
    /// </summary>
    protected readonly AppSetting _appSetting;

    /// <summary>
    /// OSSHelper
    /// </summary>
    public OSSHelper oss;


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="navigationService"></param>
    /// <param name="serviceProvider"></param>
    /// <param name="config"></param>
    public ProductSegmentService(
        INavigationService navigationService,
        IServiceProvider serviceProvider,
        InspectionSegmentServiceConfig config
        ) : base(config)
    {
        // The command can run only while PopupLoading is false, so a second tap cannot open
        // another editor while one is open. PopupEditTextAction flips the flag and calls
        // ChangeCanExecute to refresh the button state.
        PopupEditText = new Command<string>(
            PopupEditTextAction,
            o =>
            {
                return !PopupLoading;
            });
        this.navigationService = navigationService;
        this.serviceProvider = serviceProvider;
        // The collaborators are resolved from the container at construction time, so each must be
        // registered or GetRequiredService throws before the service exists.
        this._inspService = serviceProvider.GetRequiredService<IInspectionService>();
        this._saveService = serviceProvider.GetRequiredService<SaveService>();
        this._isysService = serviceProvider.GetRequiredService<ISysService>();
        this._appSetting = serviceProvider.GetRequiredService<AppSetting>();
    }

    /// <summary>
    /// ProductSpecialRequirementList
    /// </summary>
    [ObservableProperty]
    protected ObservableCollection<TextListM> _productSpecialRequirementList = [];
    /// <summary>
    /// BookingProAttachList
    /// </summary>
    [ObservableProperty]
    protected ObservableCollection<OrderProAttachM> _bookingProAttachList;
    /// <summary>
    /// DownloadProgress
    /// </summary>
    [ObservableProperty]
    protected double _downloadProgress;

    /// <summary>
    /// IsAttachDownloading
    /// </summary>
    [ObservableProperty]
    protected bool _isAttachDownloading;

    [ObservableProperty]
    protected string _productName;
    [ObservableProperty]
    protected string _productCateName;

    /// <summary>
    /// "-999" and the fallback family text stay in place unless LoadDetails finds a positive
    /// ProductCateId, and Assembling sends them as they are.
    /// </summary>
    [ObservableProperty]
    private string _productCate = "-999";

    [ObservableProperty]
    private string _productFamily = "No suitable relevant category";

    /// <summary>
    /// LoadDetails
    /// </summary>
    protected override async Task LoadDetails()
    {
        // A category id of zero or below leaves the default ProductCate and ProductFamily values
        // untouched.
        if (Insp.ProductCateId > 0)
        {
            ProductCate = Insp.ProductCateId.ToString();
            ProductFamily = Insp.ProductCateName;
        }
        ProductName = Insp.ProductName;
        // The category name passes through ShowFullPathLastName with a null coalesced to empty, so
        // a missing name does not reach the helper as null.
        ProductCateName = TextHelper.ShowFullPathLastName(Insp.ProductCateName ?? "", false);
        // When creating a re-inspection, attachments are read from the referenced inspection
        // rather than this one. The attach type is 8 when IsAudit and 1 otherwise, the same values
        // used when saving.
        var result = await _inspService.GetInspAttachList(
            IsCreatingReInspection ? Insp.ReferenceInspectionId.ToString() : Id,
            IsAudit ? 8 : 1,
            null);
        if (result is { Ok: true, Data: not null })
        {
            var list = new List<OrderProAttachM>();
            foreach (var item in result.Data)
            {
                list.Add(new()
                {
                    Id = IsCreatingReInspection ? Guid.NewGuid().ToString() : item.AttachId.ToString(),
                    Name = item.Title,
                    Path = item.PathAndName,
                    FileSize = TextHelper.ShowFileSize(item.FileSize),
                    UploadProgressText = "100%",
                    UploadProgressNum = 1,
                    NotSave = IsCreatingReInspection,
                    FileSizeInt = item.FileSize,
                    FileType = item.FileType,
                    DownloadUrl = item.DownloadUrl,
                });
            }
            BookingProAttachList = new ObservableCollection<OrderProAttachM>(list);
        }
        else
        {
            // A failed or empty response still gives an empty, non-null list, so the remove and
            // save code can iterate it.
            BookingProAttachList = [];
        }
    }

    /// <summary>
    /// CloseAllPopup
    /// </summary>
    /// <returns></returns>
    public virtual async Task CloseAllPopup()
    {
        // editTextView is set only while the editor popup is open, so this hides whatever editor
        // is currently shown.
        await navigationService.HidePopupAsync(editTextView);
    }

    /// <summary>
    /// PopupEditTextAction
    /// </summary>
    /// <param name="parameter"></param>
    protected virtual async void PopupEditTextAction(object parameter)
    {
        // The loading flag and the command refresh happen before any await, so the command is
        // disabled at once. They are reset only in the continuation after the popup closes.
        PopupLoading = true;
        PopupEditText.ChangeCanExecute();
        var editTextViewModel = serviceProvider.GetRequiredService<EditTextViewModel>();
        // A string parameter edits an existing requirement by Id. If no entry matches, the editor
        // opens empty but keeps that Id, so saving inserts a new entry with it. Any other
        // parameter starts a new entry with a fresh GUID.
        if (parameter is string id)
        {
            var currentText = ProductSpecialRequirementList.FirstOrDefault(c => c.Id == id);
            editTextViewModel.GetData = () =>
            {
                return new TextM()
                {
                    Id = id,
                    Content = currentText != null ? currentText.Text : "",
                    Title = "Product Special Requirement",
                };
            };
        }
        else
        {
            editTextViewModel.GetData = () =>
            {
                return new TextM()
                {
                    Id = Guid.NewGuid().ToString(),
                    Content = "",
                    Title = "Product Special Requirement",
                };
            };
        }

        editTextView = new(editTextViewModel);
        // The handler is attached before the popup is shown. Both the handler and the close
        // continuation detach it, so a finished edit is applied once.
        editTextView.BindingContext.OnFinishedEdit += EditTextViewModel_OnFinishedChooise;
        await navigationService.ShowPopupAsync(editTextView)
         .ContinueWith(async e =>
         {
             if (editTextView != null)
             {
                 editTextView.BindingContext.OnFinishedEdit -= EditTextViewModel_OnFinishedChooise;
                 editTextView = null;
             }

             MainThread.BeginInvokeOnMainThread(() =>
             {
                 PopupLoading = false;
                 PopupEditText.ChangeCanExecute();
             });
         });
    }

    /// <summary>
    /// EditTextViewModel_OnFinishedChooise
    /// </summary>
    protected virtual async void EditTextViewModel_OnFinishedChooise(object sender, TextM args)
    {
        // IndexOf on the FirstOrDefault result returns -1 when no entry has the edited Id, because
        // a null item is not in the list.
        var index = ProductSpecialRequirementList.IndexOf(ProductSpecialRequirementList.FirstOrDefault(c => c.Id == args.Id));
        var textTemp = new TextListM
        {
            Id = args.Id,
            Text = args.Content,
        };
        if (index == -1)
        {
            // New requirements go to the top of the list. Edited ones are replaced in place, so
            // they keep their position.
            ProductSpecialRequirementList.Insert(0, textTemp);
        }
        else
        {
            ProductSpecialRequirementList[index] = textTemp;
        }
        (sender as EditTextViewModel).OnFinishedEdit -= EditTextViewModel_OnFinishedChooise;
        // The popup is hidden after the list is updated, which lets the ShowPopupAsync
        // continuation in PopupEditTextAction run its cleanup.
        await navigationService.HidePopupAsync(editTextView);
    }

    /// <summary>
    /// DownloadAttachAsync
    /// </summary>
    protected virtual async Task DownloadAttachAsync(OrderProAttachM attach)
    {
        // A null attachment only shows an alert and never reaches the permission or download
        // steps.
        if (attach == null)
        {
            await Shell.Current.DisplayAlert("", "Failed to download because the file does not exists.", "ok");
        }
        else
        {
            try
            {
                // Without write permission the method returns quietly; RequestWriteAsync has
                // already shown the alert.
                var result = await RequestWriteAsync();
                if (!result)
                {
                    return;
                }
                IsAttachDownloading = true;

                // The local file is named after the attachment's display name, so a second
                // download of the same name overwrites the earlier file (FileMode.Create in
                // DownloadFileAsync).
                var savePath = _saveService.GetStoragePath(attach.Name, false);


                // The progress callback is empty. Visible progress comes from DownloadProgress,
                // which DownloadFileAsync sets directly.
                var progress = new Progress<double>(p =>
                {
                });

                await DownloadFileAsync(attach.DownloadUrl, savePath, attach.Name, progress);
            }
            catch (Exception)
            {
                IsAttachDownloading = false;
                await Shell.Current.DisplayAlert("", "Failed to download.", "ok");
            }
            finally
            {
                IsAttachDownloading = false;
            }

        }
    }

    /// <summary>
    /// RequestWriteAsync
    /// </summary>
    /// <returns></returns>
    protected virtual async Task<bool> RequestWriteAsync()
    {
        // The check runs first so the system prompt appears only when permission is not already
        // granted.
        var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
        if (status != PermissionStatus.Granted)
        {
            status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            if (status != PermissionStatus.Granted)
            {
                // 明确提示用户去系统设置打开权限
                Preferences.Default.Set("UpdateVtrPdfPath", "1");
                await Shell.Current.DisplayAlert("",
                    "Insufficient permissions. Please go to the system settings and enable the \"Access Media and Files\" permission", "ok");
                return false;
            }
            // Re-initialising the file path after a fresh grant lets the save service pick up
            // storage it could not use before.
            _saveService.InitFilePath(false);
        }

        var update = Preferences.Default.Get("UpdateVtrPdfPath", "0");
        // The flag is reset only after InitFilePath has run, so the re-initialisation happens once
        // per denial.
        if (update == "1")
        {
            _saveService.InitFilePath(false);
            Preferences.Default.Set("UpdateVtrPdfPath", "0");
        }

        await Task.CompletedTask;

        return true;
    }

    /// <summary>
    /// DownloadPdfAsync
    /// </summary>
    /// <param name="pathAndName">PathAndName</param>
    /// <param name="isOverSea">OverSea or CN</param>
    /// <returns></returns>
    protected async Task DownloadPdfAsync(string pathAndName, string title, bool isOverSea = true)
    {
        try
        {
            // Files are cached by title. If a file with that title already exists locally, it is
            // opened with the system viewer and no request is made.
            var (pdfExist, pdfPath) = _saveService.CheckFileExists(title, false);
            if (pdfExist)
            {
                await Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(new OpenFileRequest("Read pdf file", new ReadOnlyFile(pdfPath)));
                return;
            }
            // isOverSea chooses between the OrderApi and CnOrderApi base URLs. Path and title are
            // URL-encoded into the query string of the report download endpoint.
            var baseUrl = isOverSea ? _appSetting.Settings.OrderApi : _appSetting.Settings.CnOrderApi;
            var converted = UriHelper.CombineUri(
                baseUrl,
                $"api/v1/reports/download-report-pdf?path={TextHelper.EncodeUrl(pathAndName)}&title={TextHelper.EncodeUrl(title)}");

            var savePath = _saveService.GetStoragePath(title, false);

            var progress = new Progress<double>(p =>
            {
            });

            await DownloadFileAsync(converted, savePath, title, progress);

        }
        catch (System.Exception ex)
        {
            // The inspection Id is attached to the exception report only when it is a valid GUID;
            // otherwise an empty context string is sent.
            TextHelper.SendSentryException(ex, ValidataionHelper.IsGuid(Id) ? "id=" + Id.ToString() : "");
            await Shell.Current.DisplayAlert("", "Failed to download.", "ok");
        }
    }

    /// <summary>
    /// DownloadFileAsync
    /// </summary>
    /// <param name="url"></param>
    /// <param name="destinationPath"></param>
    /// <param name="title"></param>
    /// <param name="progress"></param>
    /// <returns></returns>
    public async Task DownloadFileAsync(string url, string destinationPath, string title, IProgress<double> progress)
    {
        using var client = new HttpClient();
        // Each call creates its own HttpClient with a 30-minute timeout to allow for large
        // attachments.
        client.Timeout = TimeSpan.FromMinutes(30);
        // ResponseHeadersRead returns as soon as the headers arrive, so the body is streamed to
        // disk rather than buffered in memory.
        using var response = await client.GetAsync(
            url,
            HttpCompletionOption.ResponseHeadersRead
        );
        if (!response.IsSuccessStatusCode)
        {
            await Shell.Current.DisplayAlert("", "Failed to connect to server.", "ok");
            return;
        }
        // A JSON content type is treated as an error body from the server rather than a file, so
        // nothing is written. This check reads ContentType.MediaType, so it assumes the header is
        // present.
        if (response.Content.Headers.ContentType.MediaType == "application/json")
        {
            await Shell.Current.DisplayAlert("", "An error occurred while downloading.", "ok");
            return;
        }
        using var streamToReadFrom = await response.Content.ReadAsStreamAsync();

        using (var streamToWriteTo = File.Open(destinationPath, FileMode.Create))
        {
            //判断头文件大小是否获取
            var totalBytes = response.Content.Headers.ContentLength ?? 0;
            long totalBytesRead = 0;
            var buffer = new byte[8192];
            var isMoreToRead = true;
            do
            {
                //每次读取8192
                var bytesRead = await streamToReadFrom.ReadAsync(buffer, 0, buffer.Length);
                // A zero-byte read marks end of stream. Progress is forced to 1, and continue
                // falls through to the while test, which now ends the loop.
                if (bytesRead == 0)
                {
                    isMoreToRead = false;
                    progress.Report(1);
                    DownloadProgress = 1;
                    continue;
                }
                //Write每次读取到的字节数
                await streamToWriteTo.WriteAsync(buffer, 0, bytesRead);

                totalBytesRead += bytesRead;
                // For example, with 16384 total bytes and a first read of 8192 bytes, progress is
                // 8192 / 16384 = 0.5.
                var currentProgress = totalBytes > 0 ? (double)totalBytesRead / totalBytes : 0;
                progress.Report(currentProgress); // 更新下载进度
                DownloadProgress = currentProgress;

            }
            while (isMoreToRead);
        }

        // The file is opened only after the write stream's using block has disposed it, so the
        // viewer sees the complete file.
        await Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(new OpenFileRequest(title, new ReadOnlyFile(destinationPath)));
    }

    /// <summary>
    /// RemoveSpec
    /// </summary>
    [RelayCommand]
    protected virtual async Task RemoveSpec(string id)
    {
        if (
            await Shell.Current.DisplayAlert("",
            $"Are you sure to delete this item?", "Yes", "No"))
        {
            // The Id match ignores case, and a null Id on either side never matches. If no entry
            // matches, nothing is removed.
            var item = ProductSpecialRequirementList.FirstOrDefault(s => s.Id != null && id != null && s.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            if (item is not null)
            {
                ProductSpecialRequirementList.Remove(item);
            }
        }
    }

    /// <summary>
    /// RemoveBookingProAttach
    /// </summary>
    [RelayCommand]
    protected virtual async Task RemoveBookingProAttach(object bookingProAttach)
    {
        if (bookingProAttach is OrderProAttachM attach)
        {
            if (
            await Shell.Current.DisplayAlert("",
            $"Are you sure to delete this item?", "Yes", "No"))
            {
                // This repeats the outer type test on the same object, so it always holds here.
                if (bookingProAttach is OrderProAttachM)
                {
                    bool ok = false;
                    // Only attachments that finished uploading and are already registered on the
                    // server need a server delete. Partly uploaded items and re-inspection copies
                    // still marked NotSave are simply removed from the list.
                    if (attach.UploadProgressNum == 1 && !attach.NotSave)
                    {
                        bool isAuthenticated = false;
                        // Authentication status is read from the container view model. Any other
                        // container type counts as a guest and uses the signed guest endpoint.
                        if (Container is ViewModelBase viewModelBase)
                        {
                            isAuthenticated = viewModelBase.IsAuthenticated;
                        }
                        HttpResult<string> result;
                        if (isAuthenticated)
                        {
                            result = await _inspService.DelInspAttach(new DelInspAttachInput()
                            {
                                InspectionId = Id,
                                AttachId = attach.Id.ToString()
                            }, CancellationTokenSource.Token);
                        }
                        else
                        {
                            // Guests authorise the delete with a timestamp and signature from
                            // GetGuestBookingSign in place of a login.
                            var (timestamp, sign) = GetGuestBookingSign();
                            result = await _inspService.DelGuestInspAttach(new DelInspAttachInput()
                            {
                                Timestamp = timestamp,
                                Sign = sign,
                                InspectionId = Id,
                                AttachId = attach.Id.ToString()
                            }, CancellationTokenSource.Token);
                        }
                        if (result.Ok)
                        {
                            ok = true;
                        }
                        else
                        {
                            // A failure with ErrorLevel.None returns silently and leaves the
                            // attachment in the list.
                            if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
                            {
                                return;
                            }
                            else if (!result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
                            {
                                await Shell.Current.DisplayAlert("",
                                result.Msg, "ok");
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("",
                                    $"Delete failed", "ok");
                            }

                        }
                    }
                    else
                    {
                        ok = true;
                    }
                    if (ok)
                    {
                        BookingProAttachList.Remove(attach);
                        // Taking the UploadId out of uploadIdList makes an in-progress
                        // EveryFileUpload loop for this file break before its next part.
                        if (uploadIdList.Contains(attach.UploadId))
                        {
                            uploadIdList.Remove(attach.UploadId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// uploadIdList
    /// </summary>
    public List<string> uploadIdList = [];

    [RelayCommand]
    public async Task UploadProAsync()
    {
        await UploadProFile();
    }

    private async Task UploadProFile()
    {
        try
        {
            // The Android entries are MIME types and the iOS entries are uniform type identifiers.
            // The two lists filter the picker to the same set of document, image and video
            // formats.
            var customFileType =
           new FilePickerFileType(
               new Dictionary<DevicePlatform, IEnumerable<string>> //这个字符串实在他转成ios的uniformtypeidentifier的二进制的格式对照表
        {
                   {DevicePlatform.Android, new string[] { "image/pipeg","image/jpeg","image/png","video/mp4",
                        "application/pdf","application/msword","application/vnd.openxmlformats-officedocument.wordprocessingml.document",                 "application/vnd.ms-excel","application/vnd.openxmlformats-officedocument.spreadsheetml.sheet","image/heic", "image/heif", "video/quicktime"  }},
                    { DevicePlatform.iOS, new[] { "public.jpeg","public.png","public.mpeg-4","public.avi",
                        "com.adobe.pdf","com.microsoft.word.doc","org.openxmlformats.wordprocessingml.document",                 "com.microsoft.excel.xls","org.openxmlformats.spreadsheetml.sheet","public.heic", "public.heif", "com.apple.quicktime-movie"  } },
               });
            var options = new PickOptions
            {
                PickerTitle = $"Please select a file",
                FileTypes = customFileType
            };
            // The storage helper is created on first upload and reused by later uploads through
            // the public oss field.
            if (oss == null)
            {
                oss = await OSSHelper.Init(_inspService, _isysService);
            }
            // A cancelled picker returns null and the method exits without touching the list.
            var fileResults = await FilePicker.Default.PickMultipleAsync(options);
            bool formatError = false;
            if (fileResults == null)
                return;
            foreach (var item in fileResults)
            {
                if (item != null)
                {
                    // The file name's ending is checked again after picking, because the picker
                    // filter alone is not relied on. Files that fail the check are skipped and
                    // reported together in one alert after the loop.
                    if (item.FileName == null ||
                        item.FileName.Trim().EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("png", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("mp4", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("avi", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("pdf", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("doc", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("docx", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("xls", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("xlsx", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("heic", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("heif", StringComparison.OrdinalIgnoreCase) ||
                        item.FileName.Trim().EndsWith("mov", StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        string tempId = Guid.NewGuid().ToString();
                        // The object key is "app", the storage area (or "us" if none), a slash,
                        // the "insp" attach directory, then a new file id with the original
                        // extension.
                        var prefold = "app" + (oss.Area ?? "us") + "/";
                        var fileId = FileHelper.NewFileId() + Path.GetExtension(item.FileName);
                        var path = prefold + FileHelper.GetAttachDirectory("insp") + fileId;
                        OrderProAttachM bookingProAttach;
                        // The stream is opened once just to read the length for the displayed
                        // size. The upload opens a fresh stream so it reads from the start.
                        using (var stream = await item.OpenReadAsync())
                        {
                            bookingProAttach = new OrderProAttachM
                            {
                                Id = tempId,
                                Name = item.FileName,
                                Path = path,
                                FileSize = $"{TextHelper.ShowFileSize(stream.Length)}",
                                UploadProgressText = "0%",
                                UploadProgressNum = 0
                            };
                        }
                        // The attachment appears in the list at 0% before its upload starts, so
                        // progress updates show on the visible item.
                        BookingProAttachList.Add(bookingProAttach);
                        // Task.Run moves the chunked upload off the UI thread. It is awaited
                        // inside the loop, so picked files upload one after another, not in
                        // parallel.
                        await System.Threading.Tasks.Task.Run(async () =>
                        {
                            using (var stream = await item.OpenReadAsync())
                            {
                                await EveryFileUpload(stream, item.FileName, bookingProAttach, path);
                            }
                        });
                    }
                    else
                    {
                        formatError = true;
                    }
                }
            }

            if (formatError)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Shell.Current.DisplayAlert("", $"The file format can only be jpg, png, pdf, doc, docx, xls, xlsx, heic, heif, mov.", "ok");
                });
            }
        }
        catch (Exception ex)
        {
            // Exceptions are reported to Sentry and not shown, so a failure here gives no alert to
            // the user.
            TextHelper.SendSentryException(ex, "");
        }
    }

    private async System.Threading.Tasks.Task EveryFileUpload(Stream stream, string fileName, OrderProAttachM bookingProAttach, string path)
    {
        var partsize = 1024 * 100; //单个分块大小100K
        var buffer = new byte[partsize]; //每次的字节数
        long length = stream.Length; //总共字节数
        double allCount = 0;//需要分块总数
        List<PartETagM> partETagList = new List<PartETagM> { };//记录分块后返回的Crc64,ETag,PartNumber
        string uploadId = "";
        bool isAllUploaded = false;
        string errMsg = "";
        // A file smaller than one part is sent as a single part sized to the whole file. A
        // zero-length file gives one empty part.
        if (length < partsize) //如果总字节数不足partsize则直接上传
        {
            partsize = Convert.ToInt32(length);
            buffer = new byte[partsize];
            allCount = 1;
        }
        else
        {
            // For example, 256000 bytes with 102400-byte parts gives allCount = ceil(2.5) = 3.
            allCount = Math.Ceiling((double)length / (double)partsize);
        }

        int index = 1;

        while (allCount >= index)
        {
            // ReadExactly fills exactly partsize bytes, so partsize must match the bytes left for
            // the last part; the resize further down keeps that true.
            stream.ReadExactly(buffer, 0, partsize);
            // The part whose index equals allCount is marked final, so UploadProAttach completes
            // the multipart upload and registers the attachment after sending it.
            if (index == allCount)
            {
                isAllUploaded = true;
            }
            // From the second part on, an upload id that is missing from uploadIdList means the
            // attachment was removed, so no more parts are sent.
            if (index > 1 && !string.IsNullOrWhiteSpace(uploadId) && !uploadIdList.Contains(uploadId))
            {
                break;
            }
            (partETagList, uploadId, errMsg) = await UploadProAttach(partETagList, fileName, Convert.ToInt32(length), path.Trim('/'), uploadId, new MemoryStream(buffer), bookingProAttach.Id, isAllUploaded, index);
            // For example, with 3 parts the progress after part 2 is 2 / 3, shown as
            // Math.Floor(66.67) = "66%".
            var perLength = (double)index / allCount;
            if (bookingProAttach == null)
            {
                break;
            }
            else if (!string.IsNullOrWhiteSpace(errMsg))
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Shell.Current.DisplayAlert("", errMsg, "ok");
                });
                bookingProAttach.ErrorMsg = errMsg;
                bookingProAttach.HasErrorMsg = true;
                break;
            }
            bookingProAttach.UploadProgressNum = perLength;
            bookingProAttach.UploadProgressText = Math.Floor(perLength * 100).ToString() + "%";
            // The upload id becomes known after the first part. It is registered here so removal
            // can cancel the upload, and stored on the item so RemoveBookingProAttach can find it.
            if (index == 1 && !string.IsNullOrWhiteSpace(uploadId) && !uploadIdList.Contains(uploadId))
            {
                uploadIdList.Add(uploadId);
                bookingProAttach.UploadId = uploadId;
            }
            // Before the last part, the buffer shrinks to the remaining bytes. For 256000 bytes
            // that is 256000 - 102400 × 2 = 51200.
            if (allCount == index + 1)
            {
                partsize = Convert.ToInt32(length) - (partsize * index);
                buffer = new byte[partsize];
            }
            index++;
        }
    }

    private async Task<(List<PartETagM>, string, string)> UploadProAttach(List<PartETagM> partETagList, string fileName, int fileSize, string pathAndName, string uploadId, Stream stream, string fileGuid, bool isAllUploaded = false, int index = 1)
    {
        try
        {
            var extension = Path.GetExtension(fileName);
            var partETags = new List<PartETag>();
            // The tags passed in are converted to the storage SDK's PartETag type so UploadParts
            // can append the new part to them.
            if (partETagList != null)
            {
                foreach (var partETag in partETagList)
                {
                    partETags.Add(new PartETag(partETag.PartNumber, partETag.ETag, partETag.Crc64, partETag.Length));
                }
            }
            // Any part after the first must have earlier part tags; without them the multipart
            // upload cannot be completed.
            if (index > 1)
            {
                if (partETags == null || partETags.Count() == 0)
                {
                    return (null, "", "Upload failed, block upload incorrect.");
                }
            }
            bool isOk = false;
            // Only the first part starts the multipart upload and obtains the upload id. Later
            // parts reuse the id passed in.
            if (index == 1)
            {
                (uploadId, isOk) = await oss.InitiateMultipartUpload(oss.filesBucket, pathAndName);
                if (!isOk)
                {
                    return (null, "", "Upload failed, please try again later.");
                }
            }

            if (string.IsNullOrWhiteSpace(uploadId))
            {
                return (null, "", "Upload failed, unique ID incorrect.");
            }

            partETags = await oss.UploadParts(oss.filesBucket, pathAndName, stream, uploadId, index, partETags);

            // Before the final part, only the updated tag list and upload id are returned. The
            // caller's list is cleared and refilled with the SDK's tags.
            if (!isAllUploaded)
            {
                partETagList.Clear();
                foreach (PartETag partETag in partETags)
                {
                    partETagList.Add(new PartETagM
                    {
                        Crc64 = partETag.Crc64,
                        ETag = partETag.ETag,
                        PartNumber = partETag.PartNumber,
                        Length = partETag.Length
                    });
                }
                return (partETagList, uploadId, "");
            }

            var result = await oss.CompleteParts(oss.filesBucket, pathAndName, uploadId, partETags);
            // CompleteParts returns "1" on success. Any other string is returned to the caller as
            // the error message.
            if (result != "1")
            {
                return (null, "", result);
            }

            // The attachment can be registered only against an inspection whose Id parses as a
            // GUID.
            if (!ValidataionHelper.IsGuid(Id))
            {
                return (null, "", $"InspectionId Faild");
            }

            var (timestamp, sign) = GetGuestBookingSign();

            // The temporary item Id becomes the server AttachId, so the list item and the server
            // record share the same GUID. The guest signature is always sent here.
            var res = await _inspService.SetInspAttach(new SetInspAttachInput
            {
                AttachId = new Guid(fileGuid),
                InspectionId = new Guid(Id),
                AttachTypeId = IsAudit ? 8 : 1,
                PathAndName = pathAndName,
                Title = fileName,
                FileSize = fileSize,
                FileType = extension,
                RelatedGuidId = "",
                Timestamp = timestamp,
                Sign = sign
            }, CancellationTokenSource.Token);

            if (res != null && res.Ok && !string.IsNullOrWhiteSpace(res.Data))
            {
                return (null, "", "");
            }
            else if (res != null && !res.Ok && res.ErrorLevel == ErrorLevel.None)
            {
                return (null, "", "");
            }
            else if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
            {
                return (null, "", res.Msg);
            }
            return (null, "", $"Upload failed.");
        }
        catch (Exception ex)
        {
            TextHelper.SendSentryException(ex, "");
            // On any exception the partly or fully uploaded object is deleted from the bucket
            // before the generic error is returned.
            await oss.DeleteFile(oss.filesBucket, pathAndName);
            return (null, "", $"Upload failed.");
        }
    }

    /// <summary>
    /// DownloadBookingProAttach
    /// </summary>
    [RelayCommand]
    protected virtual async Task DownloadBookingProAttach(object parameter)
    {
        // The download starts only after the user confirms the prompt.
        if (parameter is OrderProAttachM attach && await Shell.Current.DisplayAlert("", "Are you sure to dowmload this item?", "Yes", "No"))
        {
            await DownloadAttachAsync(attach);
        }
    }


    public override void Assembling(ref object obj)
    {
        var list = new List<SetBookingSpecialReqInput>();
        // Each requirement becomes an input with its text, empty if null, and a Weight parsed from
        // CorlWidth with -1 as the fallback value.
        if (ProductSpecialRequirementList != null && ProductSpecialRequirementList.Count() > 0)
        {
            list = ProductSpecialRequirementList.Select(s => new SetBookingSpecialReqInput
            {
                OtherComment = s.Text ?? "",
                Weight = DotNetHelper.ToInt(s.CorlWidth, -1),
            }).ToList();
        }
        // The values are written only when obj is a SetBookingInput; any other object is left
        // unchanged.
        if (obj is SetBookingInput bookingInput)
        {
            bookingInput.OptionalProdName = this.ProductName;
            bookingInput.SpecialReqList = list;
            bookingInput.ProductCate = ProductCate;
            bookingInput.ProductFamily = ProductFamily;
        }
    }

    public override async Task SubmitActionAsync(object obj)
    {
        // Pending attachments are registered before the base submit runs, so copied re-inspection
        // attachments exist on the server first.
        await SavePendingAttach();
        base.SubmitAction(obj);
    }

    /// <summary>
    /// SavePendingAttach
    /// </summary>
    /// <returns></returns>
    protected virtual async Task<bool> SavePendingAttach()
    {
        bool isOk = true;
        //Save Attach
        if (BookingProAttachList != null)
        {
            foreach (var item in BookingProAttachList)
            {
                // Only items still marked NotSave, such as attachments copied from a referenced
                // inspection, are sent. Items that were uploaded directly have already been
                // registered by UploadProAttach.
                if (item.NotSave)
                {
                    var input = new SetInspAttachInput
                    {
                        InspectionId = new Guid(Id),
                        AttachTypeId = IsAudit ? 8 : 1,
                        PathAndName = item.Path,
                        Title = item.Name,
                        FileSize = item.FileSizeInt,
                        FileType = item.FileType,
                        RelatedGuidId = "",
                    };
                    var res = await _inspService.SetInspAttach(input, CancellationTokenSource.Token);
                    // On success the item is marked saved, and its temporary Id is replaced by the
                    // returned value if that is a GUID, so later deletes target the server record.
                    if (res != null && res.Ok && !string.IsNullOrWhiteSpace(res.Data))
                    {
                        item.NotSave = false;
                        if (ValidataionHelper.IsGuid(res.Data))
                        {
                            item.Id = res.Data;
                        }
                    }
                    else if (res != null && !res.Ok && res.ErrorLevel == ErrorLevel.None)
                    {
                        isOk = false;
                    }
                    else if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
                    {
                        isOk = false;
                        await Shell.Current.DisplayAlert("", res.Msg, "ok");
                    }
                    else
                    {
                        isOk = false;
                        await Shell.Current.DisplayAlert("", "Upload failed.", "ok");
                    }
                }
            }
        }
        return isOk;
    }

    #region implement interface
    /// <summary>
    /// The command is assigned in the constructor. Its can-execute check reads PopupLoading.
    /// </summary>
    public Command PopupEditText { get; set; }


    public bool PopupLoading
    {
        get => _popupLoading;
        // The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        // It does not refresh the command's CanExecute state; callers do that with
        // ChangeCanExecute.
        set
        {
            _popupLoading = value;
            OnPropertyChanged("PopupLoading");
        }
    }
    protected bool _popupLoading = false;
    #endregion
}
