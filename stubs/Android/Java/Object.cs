// Stands in for Mono.Android's Java.Lang.Object: the managed peer of a Java object. One made in C#
// is its own Java object (a handle to it is made when first asked for); one made from a handle wraps
// the Java object behind it, and GetObject finds or makes the peer of a handle.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang;

[Register("java/lang/Object", DoNotGenerateAcw = true)]
public class Object : IJavaObject, IJavaPeerable, IDisposable
{
	static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

	IntPtr handle;

	public Object()
	{
	}

	/// <summary>
	/// Takes a reference to an existing Java object as transfer says; a zero handle leaves the new
	/// peer its own Java object, as new Object() does.
	/// </summary>
	public Object(IntPtr handle, JniHandleOwnership transfer)
	{
		if (handle == IntPtr.Zero)
			return;
		this.handle = transfer == JniHandleOwnership.TransferGlobalRef ? handle : JNIEnv.NewGlobalRef(handle);
		if (transfer == JniHandleOwnership.TransferLocalRef)
			JNIEnv.DeleteLocalRef(handle);
		JavaVM.SetPeer(JavaVM.Deref(this.handle), this);
	}

	/// <summary>A global reference to the Java object.</summary>
	public IntPtr Handle => handle != IntPtr.Zero ? handle : handle = JavaVM.NewRef(this);

	public virtual JniPeerMembers JniPeerMembers => _members;

	protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

	protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

	public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
		JavaVM.GetObject<T>(handle, transfer);

	public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
		JavaVM.GetObject<T>(handle, transfer);

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>Drops the global reference; the Java object lives on while others refer to it.</summary>
	protected virtual void Dispose(bool disposing)
	{
		if (handle == IntPtr.Zero)
			return;
		JavaVM.ForgetPeer(JavaVM.Deref(handle), this);
		JNIEnv.DeleteGlobalRef(handle);
		handle = IntPtr.Zero;
	}
}
