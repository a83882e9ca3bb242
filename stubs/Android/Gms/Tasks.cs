// Stands in for Xamarin.GooglePlayServices.Tasks: the binding of com.google.android.gms.tasks.Task
// (with its invoker, over JNI), the awaiter in Android.Gms.Extensions, and the Java side of a task.
// The stand-in Java side hands out tasks that are already complete, as Tasks.forResult does.
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Android.Gms.Tasks
{
	[Register("com/google/android/gms/tasks/Task", DoNotGenerateAcw = true)]
	public abstract class Task : Java.Lang.Object
	{
		protected Task(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public abstract Java.Lang.Object Result { get; }
	}

	internal class TaskInvoker(IntPtr handle, JniHandleOwnership transfer) : Task(handle, transfer)
	{
		static IntPtr java_class_handle;
		static IntPtr class_ref => JNIEnv.FindClass("com/google/android/gms/tasks/Task", ref java_class_handle);

		static IntPtr id_getResult;
		public override Java.Lang.Object Result {
			get {
				if (id_getResult == IntPtr.Zero)
					id_getResult = JNIEnv.GetMethodID(class_ref, "getResult", "()Ljava/lang/Object;");
				return GetObject<Java.Lang.Object>(JNIEnv.CallObjectMethod(Handle, id_getResult), JniHandleOwnership.TransferLocalRef);
			}
		}
	}

	/// <summary>Java side: a task completed with its result.</summary>
	internal sealed class JavaTask(object result) : JavaInstance
	{
		static JavaClass type;

		public override JavaClass Class => type;

		object Result { get; } = result;

		internal static void Define() =>
			type = JavaVM.Define(new JavaClass("com/google/android/gms/tasks/Task", JavaVM.FindClass("java/lang/Object"), [])
				.Method("getResult", "()Ljava/lang/Object;", (self, _) => ((JavaTask) self).Result));
	}
}

namespace Android.Gms.Extensions
{
	public static class TasksExtensions
	{
		public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) =>
			System.Threading.Tasks.Task.FromResult(task.Result).GetAwaiter();
	}
}
