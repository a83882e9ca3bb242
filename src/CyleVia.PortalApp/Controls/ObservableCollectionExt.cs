using System.Collections.ObjectModel;

namespace CyleVia.PortalApp.Controls;

/// <summary>
/// The list type of the paged order list.
/// </summary>
public class ObservableCollectionExt<T> : ObservableCollection<T>
{
}
