/*
 * Bindable guideline entry: the toolkit generates change-notifying properties (SortIndex, Id,
 * Value, Decorations) from these fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui;

namespace CyleVia.PortalApp.ViewModels.Models;

public partial class GuidelineItemM : ObservableObject
{
    [ObservableProperty] public int _sortIndex = 0;

    [ObservableProperty] public string _id;

    [ObservableProperty] public string _value;

    /// <summary>
    /// Defaults to no text decoration, so the value renders plain until this is set.
    /// </summary>
    [ObservableProperty] public TextDecorations _decorations = TextDecorations.None;
}
