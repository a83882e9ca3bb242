// Stands in for Mono.Android's Android.OS.Bundle and Android.OS.Environment. The phone's shared
// ("external") storage is emulated: a folder "sdcard" under the device's data folder
// (FileSystem.AppDataDirectory), or the folder named by EXTERNAL_STORAGE as on Android.
using System.IO;
using Android.Runtime;
using Microsoft.Maui.Storage;

namespace Android.OS;

[Register("android/os/Bundle", DoNotGenerateAcw = true)]
public sealed class Bundle : Java.Lang.Object
{
}

[Register("android/os/Environment", DoNotGenerateAcw = true)]
public class Environment : Java.Lang.Object
{
	public static string DirectoryPictures => "Pictures";

	public static string DirectoryDocuments => "Documents";

	public static bool IsExternalStorageEmulated => true;

	public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new(Path.Combine(ExternalStorage, type));

	static string ExternalStorage =>
		System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? Path.Combine(FileSystem.AppDataDirectory, "sdcard");
}
