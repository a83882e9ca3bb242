// Stands in for the Java VM behind JNI (there is no Java here): an in-process table in which every
// handle (a local or global reference) maps to a live "Java object", classes are found by their JNI
// names and method IDs by name and signature. A Java object is a class (JavaClass), an object that
// lives only on the Java side (JavaInstance: Play services tasks, Play Core), or a Java.Lang.Object
// made in C#, which is its own Java object, as its generated Java peer would be on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime;

/// <summary>A Java class: JNI name, superclass, interfaces and the methods the Java side implements.</summary>
internal sealed class JavaClass(string name, JavaClass super, JavaClass[] interfaces)
{
	readonly Dictionary<string, Func<object, object[], object>> methods = [];

	public string Name => name;
	public JavaClass Super => super;

	/// <summary>Adds a method; for a static one the body gets a null receiver.</summary>
	public JavaClass Method(string methodName, string signature, Func<object, object[], object> body)
	{
		methods[methodName + signature] = body;
		return this;
	}

	public Func<object, object[], object> Find(string nameAndSignature) =>
		methods.TryGetValue(nameAndSignature, out var body) ? body : super?.Find(nameAndSignature);

	public bool IsAssignableTo(JavaClass other) =>
		this == other || super?.IsAssignableTo(other) == true || interfaces.Any(i => i.IsAssignableTo(other));
}

/// <summary>An object that exists only on the Java side.</summary>
internal abstract class JavaInstance
{
	public abstract JavaClass Class { get; }
}

internal static class JavaVM
{
	static readonly Dictionary<IntPtr, object> refs = [];
	static readonly Dictionary<object, Java.Lang.Object> peers = new(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<string, JavaClass> classes = [];
	static readonly List<string> methodIds = [];
	static readonly Dictionary<string, Type> registered = [];
	static readonly HashSet<Assembly> scanned = [];
	static long lastRef;

	static JavaVM()
	{
		var obj = Define(new JavaClass("java/lang/Object", null, []));
		Define(new JavaClass("java/lang/Class", obj, []));
		Android.Gms.Tasks.JavaTask.Define();
		PlayStore.PlayCoreJava.Define();
	}

	public static JavaClass Define(JavaClass cls)
	{
		lock (classes)
			classes[cls.Name] = cls;
		return cls;
	}

	public static JavaClass FindClass(string name) =>
		KnownClass(name) ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + name);

	// References

	public static IntPtr NewRef(object target)
	{
		if (target == null)
			return IntPtr.Zero;
		lock (refs) {
			var handle = (IntPtr) (++lastRef * 8);
			refs[handle] = target;
			return handle;
		}
	}

	public static object Deref(IntPtr handle)
	{
		if (handle == IntPtr.Zero)
			return null;
		lock (refs)
			return refs.TryGetValue(handle, out var target) ? target : throw new ArgumentException($"JNI ERROR: use of deleted or invalid reference 0x{handle:x}");
	}

	public static void DeleteRef(IntPtr handle)
	{
		lock (refs)
			refs.Remove(handle);
	}

	// Classes of objects

	public static JavaClass ClassOf(object target) => target switch {
		JavaInstance instance => instance.Class,
		JavaClass => FindClass("java/lang/Class"),
		_ => ClassOfType(target.GetType()),
	};

	/// <summary>
	/// The Java class of a managed peer type: the name in its [Register], else the name its generated
	/// Java peer would get; the superclass and [Register]ed interfaces follow the managed type.
	/// </summary>
	static JavaClass ClassOfType(Type type)
	{
		var name = type.GetCustomAttribute<RegisterAttribute>(false)?.Name
			?? type.Namespace?.ToLowerInvariant().Replace('.', '/') + "/" + type.Name;
		if (KnownClass(name) is { } known)
			return known;
		var interfaces = type.GetInterfaces()
			.Select(i => i.GetCustomAttribute<RegisterAttribute>(false)?.Name)
			.Where(n => n != null)
			.Select(n => KnownClass(n) ?? Define(new JavaClass(n, null, [])))
			.ToArray();
		return Define(new JavaClass(name, ClassOfType(type.BaseType), interfaces));
	}

	static JavaClass KnownClass(string name)
	{
		lock (classes)
			return classes.GetValueOrDefault(name);
	}

	// Managed peers

	public static void SetPeer(object target, Java.Lang.Object peer)
	{
		lock (peers)
			peers[target] = peer;
	}

	public static void ForgetPeer(object target, Java.Lang.Object peer)
	{
		lock (peers)
			if (peers.TryGetValue(target, out var known) && known == peer)
				peers.Remove(target);
	}

	/// <summary>
	/// The managed peer of the Java object behind handle: the object itself when it was made in C#,
	/// the peer already made for it, or a new one of the managed type registered for its class (or
	/// the nearest superclass) that fits T; an abstract type or interface gets its ...Invoker.
	/// </summary>
	public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
	{
		if (handle == IntPtr.Zero)
			return null;
		var target = Deref(handle);
		var peer = target as Java.Lang.Object;
		if (peer == null)
			lock (peers)
				peers.TryGetValue(target, out peer);
		if (peer is T found) {
			if (transfer != JniHandleOwnership.DoNotTransfer)
				DeleteRef(handle);
			return found;
		}
		var type = typeof(T);
		for (var cls = ClassOf(target); cls != null; cls = cls.Super)
			if (Registered(cls.Name) is Type managed && typeof(T).IsAssignableFrom(managed)) {
				type = managed;
				break;
			}
		if (type.IsAbstract)
			type = type.Assembly.GetType(type.FullName + "Invoker", true);
		return (T) Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions, null, [handle, transfer], null);
	}

	static Type Registered(string javaName)
	{
		var self = typeof(JavaVM).Assembly;
		lock (registered) {
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (scanned.Add(assembly) && (assembly == self || assembly.GetReferencedAssemblies().Any(r => r.Name == self.GetName().Name)))
					foreach (var type in assembly.GetTypes())
						if (!type.IsInterface && type.GetCustomAttribute<RegisterAttribute>(false) is { } register)
							registered.TryAdd(register.Name, type);
			return registered.GetValueOrDefault(javaName);
		}
	}

	// Methods

	public static IntPtr MethodId(IntPtr klass, string name, string signature)
	{
		var cls = (JavaClass) Deref(klass);
		if (cls.Find(name + signature) == null)
			throw new MissingMethodException($"java.lang.NoSuchMethodError: no method \"{name}{signature}\" in class {cls.Name}");
		lock (methodIds) {
			var index = methodIds.IndexOf(name + signature);
			if (index < 0) {
				methodIds.Add(name + signature);
				index = methodIds.Count - 1;
			}
			return index + 1;
		}
	}

	/// <summary>
	/// Calls a method on a Java object (virtual dispatch on its own class) or, with a null receiver,
	/// a static method of cls. The arguments are read from the JValue block as the signature says.
	/// </summary>
	public static unsafe object Call(object receiver, JavaClass cls, IntPtr methodId, JValue* args)
	{
		string key;
		lock (methodIds)
			key = methodIds[(int) methodId - 1];
		var body = cls.Find(key) ?? throw new MissingMethodException($"java.lang.AbstractMethodError: {cls.Name}.{key}");
		var argv = new List<object>();
		for (int p = key.IndexOf('(') + 1, k = 0; key[p] != ')'; p++, k++) {
			var kind = key[p];
			while (key[p] == '[')
				p++;
			if (key[p] == 'L')
				p = key.IndexOf(';', p);
			argv.Add(kind is 'L' or '[' ? Deref(args[k].l) : kind == 'I' ? args[k].i : throw new NotSupportedException("JNI argument type " + kind));
		}
		return body(receiver, argv.ToArray());
	}
}
