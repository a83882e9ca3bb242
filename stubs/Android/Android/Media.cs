// Stands in for Mono.Android's Android.Media.MediaScannerConnection: scanning adds the files that
// exist to the phone's media index, which galleries list.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Android.Media;

[Register("android/media/MediaScannerConnection", DoNotGenerateAcw = true)]
public class MediaScannerConnection : Java.Lang.Object
{
	internal static readonly Dictionary<string, string> MediaIndex = [];

	public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
	{
		lock (MediaIndex)
			for (var i = 0; i < paths.Length; i++)
				if (System.IO.File.Exists(paths[i]))
					MediaIndex[paths[i]] = mimeTypes?[i];
	}

	[Register("android/media/MediaScannerConnection$OnScanCompletedListener")]
	public interface IOnScanCompletedListener : IJavaObject, IJavaPeerable, IDisposable
	{
	}
}
