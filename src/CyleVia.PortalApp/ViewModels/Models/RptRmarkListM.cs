/*
 * Bindable list entry with an index, a selection flag and a title, whose marked fields the toolkit
 * turns into notifying properties.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class RptRmarkListM: ObservableObject
    {
        [ObservableProperty]
        public int _index;
        [ObservableProperty]
        public bool _isSelRptRmark;
        [ObservableProperty]
        public string _title;
        public ICommand UpdateIsSelRptRmarkCommand { get; set; }
    }
}
