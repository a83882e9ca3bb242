// Stand-in for the platform part of MAUI Essentials on the phone: preferences kept in a file, the
// app's folders, a phone display, Android device and app info, a browser and launcher that print
// what they open, a file picker that asks for a path and opens the picked file, e-mail composing,
// and granted permissions. Essentials reaches them through its internal SetDefault/SetCurrent
// members, set by reflection.
using System.Reflection;
using System.Text.Json;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Device;

static class Essentials
{
	public static void Install(Phone phone)
	{
		Directory.CreateDirectory(phone.DataFolder);
		var preferences = new FilePreferences(Path.Combine(phone.DataFolder, "preferences.json"));
		var appInfo = new PhoneAppInfo();
		Set(typeof(Preferences), "SetDefault", preferences);
		Set(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(phone.DataFolder));
		Set(typeof(DeviceDisplay), "SetCurrent", new PhoneDisplay());
		Set(typeof(DeviceInfo), "SetCurrent", new PhoneInfo());
		Set(typeof(AppInfo), "SetCurrent", appInfo);
		var tracking = typeof(VersionTracking).Assembly.GetType("Microsoft.Maui.ApplicationModel.VersionTrackingImplementation");
		Set(typeof(VersionTracking), "SetDefault", Activator.CreateInstance(tracking, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, [preferences, appInfo], null));
		Set(typeof(Browser), "SetDefault", new PhoneLauncher(phone));
		Set(typeof(Launcher), "SetDefault", new PhoneLauncher(phone));
		Set(typeof(FilePicker), "SetDefault", new PhoneFilePicker(phone));
		new Harmony("device.files").Patch(AccessTools.Method(typeof(FileBase), "PlatformOpenReadAsync"),
			prefix: new HarmonyMethod(typeof(Essentials).GetMethod(nameof(OpenFile), BindingFlags.Static | BindingFlags.NonPublic)));
		Set(typeof(Email), "SetDefault", new PhoneEmail(phone));
		typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
			.Invoke(null, [new Func<bool>(() => phone.Loop.IsMainThread), new Action<Action>(a => phone.Loop.Dispatch(a))]);
		GrantPermissions();
	}

	static void Set(Type type, string method, object implementation) =>
		type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, [implementation]);

	/// <summary>The user has granted every permission the app asks for.</summary>
	static void GrantPermissions()
	{
		var harmony = new Harmony("device.permissions");
		var type = typeof(Permissions.BasePlatformPermission);
		var granted = new HarmonyMethod(typeof(Essentials).GetMethod(nameof(Granted), BindingFlags.Static | BindingFlags.NonPublic));
		harmony.Patch(AccessTools.Method(type, nameof(Permissions.BasePlatformPermission.CheckStatusAsync)), prefix: granted);
		harmony.Patch(AccessTools.Method(type, nameof(Permissions.BasePlatformPermission.RequestAsync)), prefix: granted);
		harmony.Patch(AccessTools.Method(type, nameof(Permissions.BasePlatformPermission.ShouldShowRationale)),
			prefix: new HarmonyMethod(typeof(Essentials).GetMethod(nameof(NoRationale), BindingFlags.Static | BindingFlags.NonPublic)));
	}

	/// <summary>
	/// A Harmony prefix that returns false skips the original method, so the __result set here is
	/// what the caller gets; OpenFile and NoRationale work the same way.
	/// </summary>
	static bool Granted(ref Task<PermissionStatus> __result)
	{
		__result = Task.FromResult(PermissionStatus.Granted);
		return false;
	}

	/// <summary>A picked file is read from its path.</summary>
	static bool OpenFile(FileBase __instance, ref Task<Stream> __result)
	{
		__result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
		return false;
	}

	static bool NoRationale(ref bool __result)
	{
		__result = false;
		return false;
	}

	sealed class FilePreferences(string file) : IPreferences
	{
		readonly Dictionary<string, string> values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : [];

		/// <summary>
		/// Shared and plain keys share one dictionary, so key "a" under sharedName "s" is stored as
		/// "s/a".
		/// </summary>
		static string Key(string key, string sharedName) => sharedName == null ? key : sharedName + "/" + key;

		public bool ContainsKey(string key, string sharedName = null)
		{
			lock (values)
			{
				return values.ContainsKey(Key(key, sharedName));
			}
		}

		public void Remove(string key, string sharedName = null)
		{
			lock (values)
			{
				values.Remove(Key(key, sharedName));
				Save();
			}
		}

		public void Clear(string sharedName = null)
		{
			lock (values)
			{
				// Clear(null) removes only keys without a slash, and Clear("s") removes only keys
				// starting with "s/".
				foreach (var key in values.Keys.Where(k => sharedName == null ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
				{
					values.Remove(key);
				}

				Save();
			}
		}

		public void Set<T>(string key, T value, string sharedName = null)
		{
			lock (values)
			{
				if (value == null)
				{
					values.Remove(Key(key, sharedName));
				}
				else
				{
					values[Key(key, sharedName)] = value is DateTime date ? date.ToBinary().ToString() : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
				}

				Save();
			}
		}

		public T Get<T>(string key, T defaultValue, string sharedName = null)
		{
			lock (values)
			{
				if (!values.TryGetValue(Key(key, sharedName), out var text))
				{
					return defaultValue;
				}

				var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				return type == typeof(DateTime) ? (T)(object)DateTime.FromBinary(long.Parse(text)) : (T)Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values));
	}

	sealed class PhoneFileSystem(string dataFolder) : IFileSystem
	{
		public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;

		public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataFolder, "files")).FullName;

		public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

		public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
	}

	sealed class PhoneDisplay : IDeviceDisplay
	{
		public bool KeepScreenOn { get; set; }

		public DisplayInfo MainDisplayInfo { get; } = new(1080, 2400, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);

		public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
	}

	sealed class PhoneInfo : IDeviceInfo
	{
		public string Model => "Phone";

		public string Manufacturer => "Device";

		public string Name => "phone";

		public string VersionString => "14";

		public Version Version => new(14, 0);

		public DevicePlatform Platform => DevicePlatform.Android;

		public DeviceIdiom Idiom => DeviceIdiom.Phone;

		public DeviceType DeviceType => DeviceType.Virtual;
	}

	sealed class PhoneAppInfo : IAppInfo
	{
		public string PackageName => "com.cylevia.portalapp";

		public string Name => "Portal App";

		public string VersionString => "2.2.3";

		public Version Version => new(2, 2, 3);

		public string BuildString => "1";

		public AppTheme RequestedTheme => AppTheme.Light;

		public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

		public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

		public void ShowSettingsUI()
		{
		}
	}

	sealed class PhoneLauncher(Phone phone) : IBrowser, ILauncher
	{
		public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open(uri.ToString());

		public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

		public Task<bool> OpenAsync(Uri uri) => Open(uri.ToString());

		public Task<bool> OpenAsync(OpenFileRequest request) => Open(request.File.FullPath);

		public Task<bool> TryOpenAsync(Uri uri) => Open(uri.ToString());

		Task<bool> Open(string what)
		{
			phone.Opened.Add(what);
			phone.Notice($"[opens] {what}");
			return Task.FromResult(true);
		}
	}

	sealed class PhoneFilePicker(Phone phone) : IFilePicker
	{
		public async Task<FileResult> PickAsync(PickOptions options = null)
		{
			var path = await phone.AskForFile();
			return string.IsNullOrWhiteSpace(path) ? null : new FileResult(Path.GetFullPath(path));
		}

		public async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
		{
			var file = await PickAsync(options);
			return file == null ? [] : [file];
		}
	}

	sealed class PhoneEmail(Phone phone) : IEmail
	{
		public bool IsComposeSupported => true;

		public Task ComposeAsync(EmailMessage message)
		{
			var mail = $"to {string.Join(";", message?.To ?? [])}: {message?.Subject} {message?.Body}";
			phone.Opened.Add("mailto:" + mail);
			phone.Notice($"[e-mail] {mail}");
			return Task.CompletedTask;
		}
	}
}
