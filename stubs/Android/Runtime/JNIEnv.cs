// Stands in for Mono.Android's Android.Runtime: the JNI calls bindings make (JNIEnv, JValue,
// JniHandleOwnership), [Register], IJavaObject, XAPeerMembers, JNINativeWrapper and
// AndroidEnvironment. JNIEnv talks to the in-process Java VM stand-in (JavaVM.cs).
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Java.Interop;

namespace Android.Runtime;

public enum JniHandleOwnership
{
	DoNotTransfer = 0,
	TransferLocalRef = 1,
	TransferGlobalRef = 2,
}

/// <summary>The Java name a managed type binds or implements.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
public sealed class RegisterAttribute(string name) : Attribute
{
	public string Name => name;
	public bool DoNotGenerateAcw { get; set; }
}

public interface IJavaObject : IDisposable
{
	IntPtr Handle { get; }
}

/// <summary>One JNI argument: an int or an object reference.</summary>
[StructLayout(LayoutKind.Explicit)]
public struct JValue
{
	[FieldOffset(0)] internal int i;
	[FieldOffset(0)] internal IntPtr l;

	public JValue(int value)
	{
		this = default;
		i = value;
	}

	public JValue(IJavaObject value)
	{
		this = default;
		l = value == null ? IntPtr.Zero : value.Handle;
	}
}

public class XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : JniPeerMembers(jniPeerTypeName, managedPeerType)
{
}

public static class JNIEnv
{
	/// <summary>A global reference to the class.</summary>
	public static IntPtr FindClass(string classname) => JavaVM.NewRef(JavaVM.FindClass(classname));

	public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
	{
		if (cachedJniClassHandle == IntPtr.Zero)
			cachedJniClassHandle = FindClass(classname);
		return cachedJniClassHandle;
	}

	public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) =>
		JavaVM.ClassOf(JavaVM.Deref(obj)).IsAssignableTo((JavaClass) JavaVM.Deref(clazz));

	public static string GetClassNameFromInstance(IntPtr obj) => JavaVM.ClassOf(JavaVM.Deref(obj)).Name.Replace('/', '.');

	public static IntPtr GetObjectClass(IntPtr obj) => JavaVM.NewRef(JavaVM.ClassOf(JavaVM.Deref(obj)));

	public static IntPtr NewGlobalRef(IntPtr jobject) => JavaVM.NewRef(JavaVM.Deref(jobject));

	public static void DeleteGlobalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);

	public static void DeleteLocalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);

	/// <summary>A new local reference to value's Java object, for handing back to a Java caller.</summary>
	public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : JavaVM.NewRef(JavaVM.Deref(value.Handle));

	public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaVM.MethodId(kls, name, signature);

	public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => JavaVM.MethodId(kls, name, signature);

	public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => CallObjectMethod(jobject, jmethod, null);

	/// <summary>Returns a new local reference to the result.</summary>
	public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JavaVM.NewRef(Call(jobject, jmethod, parms));

	public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);

	public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool) Call(jobject, jmethod, parms);

	public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int) Call(jobject, jmethod, null);

	public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) =>
		JavaVM.NewRef(JavaVM.Call(null, (JavaClass) JavaVM.Deref(jclass), jmethod, parms));

	static unsafe object Call(IntPtr jobject, IntPtr jmethod, JValue* parms)
	{
		var receiver = JavaVM.Deref(jobject) ?? throw new NullReferenceException("JNI call on a null object");
		return JavaVM.Call(receiver, JavaVM.ClassOf(receiver), jmethod, parms);
	}
}

public static class JNINativeWrapper
{
	/// <summary>
	/// Wraps a method that Java calls into managed code: an exception it throws is first offered to
	/// AndroidEnvironment.UnhandledExceptionRaiser and goes on to the caller unless a handler handled it.
	/// </summary>
	public static Delegate CreateDelegate(Delegate dlg)
	{
		var invoke = dlg.GetType().GetMethod("Invoke");
		var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
		var error = Expression.Parameter(typeof(Exception), "e");
		var body = Expression.TryCatch(
			Expression.Invoke(Expression.Constant(dlg), parameters),
			Expression.Catch(error, Expression.Block(
				Expression.Call(typeof(AndroidEnvironment).GetMethod(nameof(AndroidEnvironment.RaiseThrowable), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic), error),
				Expression.Default(invoke.ReturnType))));
		return Expression.Lambda(dlg.GetType(), body, parameters).Compile();
	}
}

public class RaiseThrowableEventArgs(Exception e) : EventArgs
{
	public Exception Exception => e;
	public bool Handled { get; set; }
}

public static class AndroidEnvironment
{
	public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

	internal static void RaiseThrowable(Exception e)
	{
		var args = new RaiseThrowableEventArgs(e);
		UnhandledExceptionRaiser?.Invoke(null, args);
		if (!args.Handled)
			ExceptionDispatchInfo.Capture(e).Throw();
	}
}
