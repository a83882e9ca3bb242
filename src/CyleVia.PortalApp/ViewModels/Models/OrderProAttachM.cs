/*
 * Describes one order attachment and its upload state; generated observable properties carry the
 * name, size, progress and error text for the view, while FileSizeInt and FileType are plain
 * properties that raise no notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models;

public partial class OrderProAttachM : ObservableObject
{
    [ObservableProperty]
    public string _id;

    [ObservableProperty]
    public string _uploadId;

    [ObservableProperty]
    public string _name;

    [ObservableProperty]
    public string _path;

    [ObservableProperty]
    public string _fileSize;

    [ObservableProperty]
    public string _uploadProgressText;

    [ObservableProperty]
    public double _uploadProgressNum;

    [ObservableProperty]
    public string _errorMsg;

    [ObservableProperty]
    public bool _hasErrorMsg;

    [ObservableProperty]
    public bool _notSave;

    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    [ObservableProperty]
    public string _downloadUrl = "";

    public int FileSizeInt { get; set; }
    public string FileType { get; set; }
}
