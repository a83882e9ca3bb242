/*
 * Finds and writes files in a dated folder. The folder sits under public Pictures or Documents, or
 * under the app documents folder when external storage is not emulated, and its base name comes
 * from the Preferences key "VtrPdfPath". GetStoragePath, SaveFile and CheckFileExists all pass
 * through GetAndCreateFilePath, so each call creates today's folder as a side effect. InitFilePath
 * rewrites the stored base name, which every later path then uses. UpdateApp, separately, asks
 * Google Play for an immediate update and starts that flow on the main thread.
 */
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.Media;
using Android.OS;
using Android.Util;
using AndroidX.Core.Content.PM;
using Java.IO;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using CyleVia.PortalApp.Helpers;

using Xamarin.Google.Android.Play.Core.AppUpdate;
using Xamarin.Google.Android.Play.Core.Install.Model;
using File = Java.IO.File;

namespace CyleVia.PortalApp.Services;

public class SaveService
{
	public string GetStoragePath(string filename, bool isPicture = false)
	{
		var path = GetAndCreateFilePath(isPicture);
		var fullPath = System.IO.Path.Combine(path, filename);
		File folder = new File(path);
		folder.Mkdir();
		return fullPath;
	}
	private string GetFilePath(bool isPicture = false)
	{
		// /Documents/VtrPdf/20220303
		var superPath = Preferences.Default.Get<string>("VtrPdfPath", "VtrPdf");

		string folderPath = "";
		// The date segment uses DateTime.Now, so a call made just after midnight lands in a new
		// folder from the one used minutes earlier.
		if (global::Android.OS.Environment.IsExternalStorageEmulated)
		{
			if (isPicture)
			{
				folderPath = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).AbsolutePath + "/" + superPath + "/" + DateTime.Now.ToString("yyyyMMdd");


			}
			else
			{
				folderPath = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDocuments).AbsolutePath + "/" + superPath + "/" + DateTime.Now.ToString("yyyyMMdd");
			}
		}
		else
		{
			folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/" + superPath + "/" + DateTime.Now.ToString("yyyyMMdd");
		}

		return folderPath;
	}

	private string GetAndCreateFilePath(bool isPicture = false)
	{
		var path = GetFilePath(isPicture);

		// A blank path skips creation. Directory.CreateDirectory also creates any missing parent
		// folders.
		if (!string.IsNullOrWhiteSpace(path) && !Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}

		return path;
	}
	/// <summary>
	/// Returns (success, full path). The path is returned on failure too. Any existing file with
	/// the same name is deleted first, so the write replaces it.
	/// </summary>
	public (bool, string) SaveFile(string filename, MemoryStream stream, bool isPicture = false)
	{
		string exception = System.IO.Path.GetExtension(filename);

		var path = GetAndCreateFilePath(isPicture);

		var fullPath = System.IO.Path.Combine(path, filename);

		File folder = new File(path);
		folder.Mkdir();

		File file = new File(folder, filename);

		if (file.Exists())
		{
			file.Delete();
		}

		try
		{
			// ToArray copies the whole stream buffer whatever the current Position, so callers
			// need not rewind.
			var outPut = new FileOutputStream(file);
			outPut.Write(stream.ToArray());
			outPut.Flush();
			outPut.Close();
		}
		catch (Exception ex)
		{
			// A write failure is reported to Sentry and yields false instead of throwing.
			TextHelper.SendSentryException(ex, "");
			exception = ex.ToString();
			return (false, fullPath);
		}

		if (file.Exists())
		{
			if (isPicture)
			{
				// Asks the media scanner to index the new file so it shows in galleries. The MIME
				// type is always image/jpeg, whatever the extension.
				MediaScannerConnection
				.ScanFile(Android.App.Application.Context, new String[] { file.AbsolutePath }, new string[] { "image/jpeg" }, null);
			}
			return (true, fullPath);
		}
		else
			return (false, fullPath);
	}

	public (bool, string) CheckFileExists(string filename, bool isPicture = false)
	{
		// /Documents/VtrPdf/20220303

		var path = GetAndCreateFilePath(isPicture);

		var fullPath = System.IO.Path.Combine(path, filename);

		File folder = new File(path);
		folder.Mkdir();

		File file = new File(folder, filename);

		return (file.Exists(), fullPath);
	}


	/// <summary>
	/// Initializes the filepath for file saving.
	/// </summary>
	/// <param name="isPicture">If set to <c>true</c> is picture.</param>
	public void InitFilePath(bool isPicture = false)
	{
		// Tries i from 1 to 98. If today's folder already exists under the current base name, it
		// stores "VtrPdf" plus i padded to three digits and checks again. It stops at the first
		// base whose folder is missing. Example: VtrPdf/<today> exists, so VtrPdf001 is stored;
		// VtrPdf001/<today> is missing, so the loop breaks.
		for (int i = 1; i < 99; i++)
		{
			var path = GetFilePath(isPicture);
			if (string.IsNullOrWhiteSpace(path) || !System.IO.Directory.Exists(path))
			{
				break;
			}
			else
			{
				Preferences.Default.Set<string>("VtrPdfPath", "VtrPdf" + i.ToString().PadLeft(3, '0'));
			}
		}
	}

	public async Task UpdateApp()
	{
		try
		{
			var appUpdateManager = AppUpdateManagerFactory.Create(Platform.AppContext);
			AppUpdateInfo appUpdateInfo = (AppUpdateInfo)await appUpdateManager.GetAppUpdateInfo();
			// Starts only when a developer-triggered update is already in progress, or when an
			// update is available and the immediate type is allowed.
			if (appUpdateInfo.UpdateAvailability() == UpdateAvailability.DeveloperTriggeredUpdateInProgress || (appUpdateInfo.UpdateAvailability() == UpdateAvailability.UpdateAvailable && appUpdateInfo.IsUpdateTypeAllowed(AppUpdateType.Immediate)))
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					appUpdateManager.StartUpdateFlowForResult(appUpdateInfo, MainActivity.UpdateFlowLauncher, AppUpdateOptions.NewBuilder(AppUpdateType.Immediate).Build());
				});
			}
		}
		catch (Exception ex)
		{
			// Any failure is only reported to Sentry, so the app carries on without updating.
			TextHelper.SendSentryException(ex, "");
		}
	}
}
