// Stand-in for the Java VM behind JNI (on Android, ART itself; Mono.Android has no such class). It holds the
// references (handles) to the Java-side objects, the classes by name and the method ids, and runs a method call
// made on a handle on the object behind it.
using System;
using System.Collections.Generic;

namespace Android.Runtime {

	static class JavaVM {

		// What native methods get as their JNIEnv* argument; nothing reads it here.
		internal static readonly IntPtr Env = new IntPtr (0xE17);

		static readonly Dictionary<IntPtr, JavaSideObject> references = new Dictionary<IntPtr, JavaSideObject> ();
		static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass> ();
		static readonly List<(string Name, string Signature)> methods = new List<(string Name, string Signature)> ();
		static long lastReference = 0x1000;

		internal static IntPtr NewReference (JavaSideObject value)
		{
			lastReference += 8;
			IntPtr handle = new IntPtr (lastReference);
			references.Add (handle, value);
			return handle;
		}

		internal static JavaSideObject Dereference (IntPtr handle)
		{
			return references [handle];
		}

		internal static void DeleteReference (IntPtr handle)
		{
			references.Remove (handle);
		}

		internal static JavaClass FindClass (string name)
		{
			if (!classes.TryGetValue (name, out JavaClass value))
				classes.Add (name, value = new JavaClass (name));
			return value;
		}

		// A method id names a method by name and signature; which class has it is decided at the call, as a
		// virtual call on the object does.
		internal static IntPtr GetMethodID (string name, string signature)
		{
			int index = methods.IndexOf ((name, signature));
			if (index < 0) {
				methods.Add ((name, signature));
				index = methods.Count - 1;
			}
			return new IntPtr (index + 1);
		}

		internal static unsafe JValue Call (IntPtr handle, IntPtr methodId, JValue* args)
		{
			var (name, signature) = methods [(int) methodId - 1];
			var values = new JValue [ParameterTypes (signature).Length];
			for (int i = 0; i < values.Length; i++)
				values [i] = args [i];
			return Dereference (handle).Invoke (name, signature, values);
		}

		// One JNI type letter for each parameter of a method signature: "(ILjava/lang/String;[B)V" gives "IL[".
		internal static string ParameterTypes (string signature)
		{
			var types = new System.Text.StringBuilder ();
			for (int i = 1; signature [i] != ')'; i++) {
				types.Append (signature [i]);
				while (signature [i] == '[')
					i++;
				if (signature [i] == 'L')
					i = signature.IndexOf (';', i);
			}
			return types.ToString ();
		}

		internal static char ReturnType (string signature)
		{
			return signature [signature.IndexOf (')') + 1];
		}
	}
}
