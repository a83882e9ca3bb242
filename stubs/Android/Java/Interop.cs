// Stands in for Java.Interop.dll: IJavaPeerable and the peer members a binding declares (its Java
// class by JNI name and its managed peer type).
using System;
using Android.Runtime;

namespace Java.Interop;

public interface IJavaPeerable
{
}

public class JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
{
	JniType type;

	/// <summary>The Java class, looked up on first use.</summary>
	public JniType JniPeerType => type ??= new JniType(jniPeerTypeName);

	public Type ManagedPeerType => managedPeerType;
}

public sealed class JniType(string classname)
{
	public JniObjectReference PeerReference { get; } = new(JNIEnv.FindClass(classname));
}

public readonly struct JniObjectReference(IntPtr handle)
{
	public IntPtr Handle => handle;
}
