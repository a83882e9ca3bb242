// Stands in for the rest of Mono.Android and AndroidX that the app only names: namespaces it imports
// without using a type from them (a namespace needs a type to be importable), and the types it
// imports with `using static` without using a member of them.
using Android.Runtime;

namespace Android.Graphics
{
	internal static class Imported
	{
	}
}

namespace Android.Views
{
	internal static class Imported
	{
	}
}

namespace Android.Util
{
	internal static class Imported
	{
	}
}

namespace AndroidX.Core.Content.PM
{
	internal static class Imported
	{
	}
}

namespace Android.Icu.Text
{
	[Register("android/icu/text/ListFormatter", DoNotGenerateAcw = true)]
	public sealed class ListFormatter : Java.Lang.Object
	{
	}
}

namespace Android.Provider
{
	[Register("android/provider/Telephony", DoNotGenerateAcw = true)]
	public sealed class Telephony : Java.Lang.Object
	{
	}
}

namespace Android.Bluetooth
{
	[Register("android/bluetooth/BluetoothClass", DoNotGenerateAcw = true)]
	public sealed class BluetoothClass : Java.Lang.Object
	{
	}
}
