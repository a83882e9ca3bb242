// Stands in for Xamarin.AndroidX.Activity: ComponentActivity.RegisterForActivityResult, the launcher
// it returns (bound to its contract and callback), the callback interface and the
// StartIntentSenderForResult contract.
using System;
using Android.Runtime;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using Java.Interop;

namespace AndroidX.Activity
{
	/// <summary>
	/// Registration works at any time here, unlike AndroidX, which throws IllegalStateException
	/// once the activity has started.
	/// </summary>
	[Register("androidx/activity/ComponentActivity", DoNotGenerateAcw = true)]
	public class ComponentActivity : Android.App.Activity
	{
		/// <summary>A launcher that starts what contract describes and hands the result to callback.</summary>
		public virtual ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) =>
			new RegisteredLauncher(contract, callback);

		/// <summary>
		/// Nothing here launches or calls the callback, unlike AndroidX, whose launcher starts the
		/// contract and delivers its result.
		/// </summary>
		sealed class RegisteredLauncher(ActivityResultContract contract, IActivityResultCallback callback) : ActivityResultLauncher
		{
			public override ActivityResultContract Contract => contract;

			internal IActivityResultCallback Callback => callback;
		}
	}
}

namespace AndroidX.Activity.Result
{
	[Register("androidx/activity/result/ActivityResultLauncher", DoNotGenerateAcw = true)]
	public abstract class ActivityResultLauncher : Java.Lang.Object
	{
		public abstract ActivityResultContract Contract { get; }
	}

	[Register("androidx/activity/result/ActivityResultCallback")]
	public interface IActivityResultCallback : IJavaObject, IDisposable, IJavaPeerable
	{
		void OnActivityResult(Java.Lang.Object result);
	}
}

namespace AndroidX.Activity.Result.Contract
{
	[Register("androidx/activity/result/contract/ActivityResultContract", DoNotGenerateAcw = true)]
	public abstract class ActivityResultContract : Java.Lang.Object
	{
	}

	[Register("androidx/activity/result/contract/ActivityResultContracts", DoNotGenerateAcw = true)]
	public sealed class ActivityResultContracts : Java.Lang.Object
	{
		[Register("androidx/activity/result/contract/ActivityResultContracts$StartIntentSenderForResult", DoNotGenerateAcw = true)]
		public sealed class StartIntentSenderForResult : ActivityResultContract
		{
		}
	}
}
