// Stands in for Mono.Android's Java.IO.File and Java.IO.FileOutputStream, over System.IO on the
// device's own file system.
using System.IO;
using Android.Runtime;

namespace Java.IO;

[Register("java/io/File", DoNotGenerateAcw = true)]
public class File : Java.Lang.Object
{
	readonly string path;

	public File(string pathname) => path = pathname;

	public File(File parent, string child) => path = Path.Combine(parent.path, child);

	public virtual string AbsolutePath => Path.GetFullPath(path);

	public virtual bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

	/// <summary>Makes this one folder; false when it exists already or its parent does not.</summary>
	public virtual bool Mkdir()
	{
		if (Exists() || !Directory.Exists(Path.GetDirectoryName(AbsolutePath)))
			return false;
		Directory.CreateDirectory(path);
		return true;
	}

	/// <summary>Deletes the file, or the folder when it is empty.</summary>
	public virtual bool Delete()
	{
		if (System.IO.File.Exists(path))
			System.IO.File.Delete(path);
		else if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0)
			Directory.Delete(path);
		else
			return false;
		return true;
	}
}

[Register("java/io/FileOutputStream", DoNotGenerateAcw = true)]
public class FileOutputStream : Java.Lang.Object
{
	readonly FileStream stream;

	/// <summary>Creates or empties the file.</summary>
	public FileOutputStream(File file) => stream = new FileStream(file.AbsolutePath, FileMode.Create, FileAccess.Write);

	public virtual void Write(byte[] b) => stream.Write(b);

	public virtual void Flush() => stream.Flush();

	public virtual void Close() => stream.Dispose();
}
