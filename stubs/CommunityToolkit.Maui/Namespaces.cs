// Stand-in for CommunityToolkit.Maui's namespaces that the app imports but uses nothing from:
// a namespace only exists for `using` when it holds a type, so each holds one small marker.
namespace CommunityToolkit.Maui.ApplicationModel
{
	internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Storage
{
	internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
	internal static class NamespaceMarker { }
}
